/*
 * Sends a form with user fields, the game's output log and a fresh screenshot to an upload
 * endpoint, and reports the outcome through print. The IMGUI button in OnGUI calls StartUpload,
 * which starts the UploadLevel coroutine. The coroutine builds the form, waits for the request and
 * then prints either the error or the response text.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LevelUploader : MonoBehaviour {

    void StartUpload()
    {
		// The coroutine is started by name, so this string must match the UploadLevel method.
		StartCoroutine("UploadLevel");
    }

    IEnumerator UploadLevel()
    {
        WWWForm form = new WWWForm();

		print("form created ");

		form.AddField("action", "level upload");
        form.AddField( "user", "tester" );
		form.AddField( "email", "tester@mail.example" );
		form.AddField( "version", "0.8.2f2" );
		form.AddField( "game", Application.productName );



		form.AddField( "file", "file" );
		string fileName = "";
        byte[] bytes;
		if (fileName.Length > 0)
		{
			bytes = File.ReadAllBytes(fileName);
			form.AddBinaryData( "file", bytes, fileName, "application/yls");
		}

		fileName = Application.dataPath + "/output_log.txt";
		bytes = File.ReadAllBytes(fileName); 
		form.AddField( "logs", "file" );
		form.AddBinaryData( "logs", bytes, fileName, "application/yls");

			fileName = Application.temporaryCachePath + "/temp_screen.png";
			// The screenshot is requested first and read back from disk only after the coroutine
			// resumes a frame later.
			ScreenCapture.CaptureScreenshot(fileName);

			yield return null;

			bytes = File.ReadAllBytes(fileName);
			form.AddField( "screen", "file" );
			form.AddBinaryData( "screen", bytes, fileName, "application/yls");

		print("binary data added ");

		WWW w = new WWW ("http://uploads.example/levelupload.php", form);
		print("www created");

		// Suspends until the request completes; error is non-null when it failed.
		yield return w;
		print("after yield w");

		if (w.error != null) 
		{
			print("error");
			print(w.error);
		}
		else 
		{
			print("no hay error");
			// Success is reported only when the upload progress is full and the request is done.
			if(w.uploadProgress == 1 && w.isDone)
			{   
				print("upload ok");
				print (w.text);
			}

			print("bye");

		}

    }

    private void OnGUI()
    {
        if (GUILayout.Button("Click me!"))
        {
            StartUpload();
        }
    }
}
