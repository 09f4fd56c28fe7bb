/*
 * Localizes the buy-full-version dialog. It caches the label Text components, fills them from
 * Localization and refills them whenever the language changes. Until the viral prompt has been
 * shown it offers the share button; after that it offers the ads button instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationBuyDialog : MonoBehaviour 
{
	private Text m_headText;
	private Text m_buyText;
	private Text m_adsText;
	private Text m_playText;
	private Text m_shareText;

	void Start () 
	{
		// Subscribing creates the Localization singleton if needed, and OnDestroy must remove this
		// handler.
		Localization.Instance.OnChangeLang += new Localization.OnChangeLanguage(UpdateText);

		m_headText = transform.Find ("text").GetComponent<Text> ();
		m_buyText = transform.Find ("buyHolder").Find ("buy").Find ("Text").GetComponent<Text> ();
		m_adsText = transform.Find ("adsHolder").Find ("ads").Find ("Text").GetComponent<Text> ();
		m_shareText = transform.Find ("shareHolder").Find ("share").Find ("Text").GetComponent<Text> ();
		m_playText = transform.Find ("playHolder").Find ("play").Find ("Text").GetComponent<Text> ();

		UpdateText ();
		if (!GameSave.GetViralShown ()) {
			transform.Find ("adsHolder").gameObject.SetActive (false);
			transform.Find ("shareHolder").gameObject.SetActive (true);
		} else {
			transform.Find ("adsHolder").gameObject.SetActive (true);
			transform.Find ("shareHolder").gameObject.SetActive (false);
		}
	}

	private void UpdateText()
	{
		m_headText.text = Localization.GetText ("buy_dialog_description", Localization.currentLanguage);
		m_buyText.text = Localization.GetText ("buy_full_version", Localization.currentLanguage);
		m_adsText.text = Localization.GetText ("ads", Localization.currentLanguage);
		m_shareText.text = Localization.GetText ("ads", Localization.currentLanguage);
		m_playText.text = Localization.GetText ("del_weapon", Localization.currentLanguage);
    }

	void OnDestroy()
	{
		// A new delegate for the same method and target removes the earlier subscription, because
		// delegates compare equal by target and method.
		Localization.Instance.OnChangeLang -= new Localization.OnChangeLanguage(UpdateText);
	}
}
