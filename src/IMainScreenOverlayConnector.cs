/// <summary>
/// Connects the main screen overlay and the parents' page to the app's settings and pages.
/// </summary>
public interface IMainScreenOverlayConnector
{
	bool GetShowPromotion();
	bool GetSoundEnabled();
	bool GetMusicEnabled();
	void SetShowPromotion(bool on);
	void SetSoundEnabled(bool on);
	void SetMusicEnabled(bool on);
	void CloseParentsPage();
	void OpenParentsPage();
}
