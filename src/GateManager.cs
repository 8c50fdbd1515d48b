/*
 * Gathers every GateBehavior in the scene in ascending id order and labels the gates with a run of
 * seven consecutive values, chosen at random as either character codes or numbers. InitGates needs
 * the list that Start fills. It first hides every tube and plane, so a gate becomes visible only
 * when an animal is linked to it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GateManager : MonoBehaviour {

    List<GateBehavior> gateList;
    RandomList<GateBehavior> randomGateList;

    
    void Start () {
        gateList = UnityObjectHelper.FindObjectsByTypeAsList<GateBehavior>();
        // Sorting by id fixes which gate gets which label: gate i in this order receives the i-th
        // generated value.
        gateList.Sort(SortGate);
        randomGateList = new RandomList<GateBehavior>(gateList);
    }
    
    void Update () {
    }

    public List<GateBehavior> GetGatesList() {
        return gateList;
    }

    public void InitGates() {
        HideGatesTubesAndPlane();
        GenerateGatesValue();
    }

    public void LinkAnimalToRandomGate(AnimalGame1 animal) {
        GateBehavior gate = randomGateList.GetAny();
        animal.setGate(gate);
		gate.DisplayTube();
        gate.DisplayPlane();
    }

    private void HideGatesTubesAndPlane() {
        foreach (GateBehavior gate in gateList) {
            gate.HideTube();
            gate.HidePlane();
        }
    }    
    private void GenerateGatesValue() {

        string[] newStringValue;        
        // A draw of 1 selects character codes; any other draw selects numbers.
        int randomInt = Mathf2.BetterRandomInt(0, 1);
        if (randomInt == 1) {
            newStringValue = GenerateNSuccessiveLetter(7);
        } else {
            newStringValue = GenerateNSuccessiveNumber(7);
        }
       
        for (int i = 0; i < gateList.Count; i++) {
            gateList[i].SetGateValue(newStringValue[i]);
        }
    }

    private int SortGate(GateBehavior gateA, GateBehavior gateB) {
        if (gateA.id > gateB.id) {
            return 1;
        } else if (gateA.id < gateB.id) {
            return -1;
        } else {
            return 0;
        }
    }

    private string[] GenerateNSuccessiveLetter(int lettresCount) {
        // The start is a random character code and the next six codes follow it, so a start of s
        // yields codes s to s+6, each turned into a one-character string.
        int randomInt = Mathf2.BetterRandomInt(65, 84);
        string[] newNStringValue = new string[lettresCount];
        for (int i = 0; i < lettresCount; i++) {
            int newValue = randomInt + i;
            newNStringValue[i] = Convert.ToChar(newValue).ToString();
            
        }
        return newNStringValue;
    }

    private string[] GenerateNSuccessiveNumber(int numberCount) {
        // A start of 2, for example, gives the labels 2 through 8.
        int randomInt = Mathf2.BetterRandomInt(1, 3);
        string[] newNStringValue = new string[numberCount];
        for (int i = 0; i < numberCount; i++) {          
            newNStringValue[i] = (randomInt + i).ToString();
        }
        return newNStringValue;
    }

}
