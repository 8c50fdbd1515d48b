/*
 * Static helpers for random integers, inclusive range checks and spreading points inside a Rect.
 * Both point methods space points minDistance apart starting from rect.xMin and rect.yMin. They
 * pick randomly through BetterRandomInt or Random.Range, so results differ from call to call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mathf2 {

    class Range {
        public Vector2 start;
        public Vector2 end;

        public Range(Vector2 _start, Vector2 _end) {
            this.start = _start;
            this.end = _end;
        }
    }

    /// <summary>
    /// Scales a float in 0..1000 onto the range and rounds it, so both min and max can be returned;
    /// e.g. min 2, max 6, rand 250 gives f 1 and returns 3.
    /// </summary>
    public static int BetterRandomInt(int min, int max) {
        int range = max - min;
        float rand = Random.Range(0f, (1000f));
        float f = (rand * range) / 1000f;
        return min + Mathf.RoundToInt(f);
    }

    public static bool Between(float val, float a, float b) {
        return (val >= a && val <= b);
    }

    public static List<int> createNumberList(int amount) {
        List<int> itemsToReturn = new List<int>();
        for (int i = 0; i < amount; i++) {
            itemsToReturn.Add(i);
        }

        return itemsToReturn;
    }

    public static List<Vector3> RandomGridPointsInRect(int amount, float minDistance, Rect rect) {
        List<Vector3> pointsToReturn = new List<Vector3>();
        // rowCount counts points along x and collumnCount along y; e.g. a 10 by 5 rect with
        // minDistance 2 gives 5 by 2, so 10 candidate points.
        int rowCount = (int)(rect.width / minDistance);
        int collumnCount = (int)(rect.height / minDistance);

        List<Vector3> pointsInRect = new List<Vector3>();
        for (int c = 0; c < collumnCount; c++) {
            for (int r = 0; r < rowCount; r++) {
                pointsInRect.Add(new Vector3(rect.xMin + r * minDistance, rect.yMin + c * minDistance, 0f));
            }
        }

        // Removing each pick keeps the results distinct. amount must not exceed the number of
        // candidates, or an index goes out of range.
        for (int i = amount; i > 0; i--) {
            int num = Mathf2.BetterRandomInt(0, pointsInRect.Count - 1);
            pointsToReturn.Add(pointsInRect[num]);
            pointsInRect.RemoveAt(num);
        }

        return pointsToReturn;
    }

    public static List<Vector3> RandomPointsInRect(int amount, float minDistance, Rect rect) {
        List<Vector3> pointsToReturn = new List<Vector3>();
        int rowCount = (int)(rect.width / minDistance);
        int columnCount = 0;
        int rowsAdded = 0;


        Vector3 pointToAdd = new Vector3();
        // The first pass lays points row by row, rowCount per row, wrapping when a row is full.
        // rowsAdded counts only full rows: with width 10, minDistance 2 and amount 7, five points
        // sit at yMin, two at yMin+2, and rowsAdded is 1.
        for (int i = 0; i < amount; i++) {
            pointToAdd = new Vector3();
            pointToAdd.x = columnCount * minDistance + rect.xMin;
            pointToAdd.y = rowsAdded * minDistance + rect.yMin;
            columnCount++;

            if (columnCount >= rowCount) {
                columnCount = 0;
                rowsAdded++;
            }
            pointsToReturn.Add(pointToAdd);
        }

        Debug.Log("rowCount " + rowsAdded);
        int totalRows = (int)(rect.height / minDistance);
        float spareRows = totalRows - rowsAdded;
        float spareSpace = spareRows * minDistance;

        // Continuing that example with height 10: totalRows 5, spareRows 4, spareSpace 8, so the
        // gap is 8 / 2 = 4.
        float gapBetweenRows = spareSpace / (rowsAdded + 1);

        columnCount = 0;
        List<float> rowOffsets = new List<float>();
        for (int i = 0; i < rowCount; i++) {
            rowOffsets.Add(0f);
        }
        float currentRowOffsetLocal = 0f;
        float rowOffsetToAdd = 0f;
        for (int i = 0; i < amount; i++) {
            pointToAdd = pointsToReturn[i];
            // Each column keeps a running offset that grows by a random 0..gap per point. Later
            // points in a column therefore shift further along y than earlier ones, and their
            // order is kept.
            currentRowOffsetLocal = rowOffsets[columnCount];
            rowOffsetToAdd = Random.Range(0, 100 * gapBetweenRows) / 100;

            currentRowOffsetLocal += rowOffsetToAdd;
            rowOffsets[columnCount] = currentRowOffsetLocal;
            pointToAdd.y += currentRowOffsetLocal;

            pointsToReturn[i] = pointToAdd;

            columnCount++;

            if (columnCount >= rowCount) {
                columnCount = 0;
            }
        }


        return pointsToReturn;
    }
}
