/*
 * Exposes the promotion, sound and music flags kept in the shared PersistentData instance to a
 * main-screen overlay. It also turns the overlay's parents-page open and close requests into
 * AirportLoader scene loads.
 */
using UnityEngine;

public class AirportOverlayConnector : IMainScreenOverlayConnector {

	public AirportOverlayConnector()
	{
	}

	public bool GetShowPromotion() {
		return PersistentData.Get().showPromotion;
		}
	public bool GetSoundEnabled() {
		return PersistentData.Get().soundEnabled;
		}
	public bool GetMusicEnabled() {
		return PersistentData.Get().musicEnabled;
		}
	public void SetShowPromotion(bool on) {
		// Each setter saves right after assigning, so three toggles in a row cause three Save
		// calls.
		PersistentData.Get().showPromotion = on;
		PersistentData.Get().Save();
		}
	public void SetSoundEnabled(bool on) {
		PersistentData.Get().soundEnabled = on;
		PersistentData.Get().Save();
		}
	public void SetMusicEnabled(bool on) {
		PersistentData.Get().musicEnabled = on;
		PersistentData.Get().Save();
		}
	public void CloseParentsPage() {
		AirportLoader.LoadIntro();
		}
	public void OpenParentsPage() {
		Debug.Log("opening pp ");
		AirportLoader.LoadParentsPage();
		}
}
