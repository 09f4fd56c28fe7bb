/*
 * Shares a PNG with text through an Android ACTION_SEND chooser. ShareIOS writes myTexture to the
 * persistent data path, while ShareIOSDestroyer deletes the old file, captures a fresh screenshot,
 * saves the desert records and puts the record distance in the text. Both start delayedShare,
 * which waits for the file before calling Share, then mark the viral prompt shown, credit starts
 * and close Game's end dialog.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class NativeShare : MonoBehaviour
{

	public Texture2D myTexture;
	string ScreenshotName = "screenshot.png";

	void Start ()
	{
	
	}

    public void ShareIOS()
    {
        string text =
            "Check out #HappyRoom for iOS! https://links.example/ios";

        text =
            "Check out #HappyRoom for Android! https://links.example/android";

        string imagePath = Application.persistentDataPath + "/" + ScreenshotName;

        SaveTextureToFile(myTexture, imagePath);

        StartCoroutine(delayedShare(imagePath, text));

        GameSave.SetViralShown();
        Game.AddFullStartsAfterAdsSucces();

        GameObject game = GameObject.Find("Game");
        if (game)
        {
            game.GetComponent<Game>().DestroyEndStartDialog();
        }
    }

    public void ShareIOSDestroyer()
    {
        string imagePath = Application.persistentDataPath + "/" + ScreenshotName;
        // Deleting first makes delayedShare wait for the new capture rather than pick up an
        // earlier file.
        if (File.Exists(imagePath))
        {
            File.Delete(imagePath);
        }

        Application.CaptureScreenshot(ScreenshotName);

        if ((GameObject.Find("DestroyerMode") != null))
        {
            DestroyerModeRecords r = GameObject.Find("DestroyerMode").GetComponent<DestroyerModeRecords>();
            r.SaveRecords();
        }

        // Truncates to one decimal place: 123.47 becomes 1234, then 123.4.
        float dist = (int)(10.0f * DestroyerModeRecords.maxDistRecord) / 10.0f;

        StartCoroutine(delayedShare(imagePath, "I reached " + dist + " meters in desert mode in #HappyRoom! https://links.example/android"));

        GameSave.SetViralShown();
        Game.AddFullStartsAfterAdsSucces();

        GameObject game = GameObject.Find("Game");
        if (game)
        {
            game.GetComponent<Game>().DestroyEndStartDialog();
        }
    }

	/// <summary>
	/// Polls every 0.05 s and keeps looping until the file exists.
	/// </summary>
	IEnumerator delayedShare(string screenShotPath, string text)
	{
        while (!File.Exists(screenShotPath))
        {
            yield return new WaitForSeconds(0.05f);
        }
		Share(text, screenShotPath, string.Empty, string.Empty);
	}

	/// <summary>
	/// FileMode.Create replaces any existing file; the using declaration disposes the stream when
	/// the method ends.
	/// </summary>
	void SaveTextureToFile(Texture2D texture, string path)
	{
		byte[] bytes = texture.EncodeToPNG();
		using FileStream fd = File.Open(path, FileMode.Create);
		BinaryWriter bw = new BinaryWriter(fd);
		bw.Write(bytes);
		fd.Close();
	}

	public void Share(string shareText, string imagePath, string url, string subject = "")
	{
		AndroidJavaClass intentClass =
			new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject =
			new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction",
		                                     intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass uriClass =
			new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject =
			uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
		intentObject.Call<AndroidJavaObject>("putExtra",
		                                     intentClass.GetStatic<string>("EXTRA_STREAM"),
		                                     uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
	  
		intentObject.Call<AndroidJavaObject>("putExtra",
		                                     intentClass.GetStatic<string>("EXTRA_TEXT"),
		                                     shareText);
		
		AndroidJavaClass unity =
			new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity =
			unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);		
		currentActivity.Call("startActivity", jChooser);
	}
}
