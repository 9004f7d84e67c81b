/*
 * Hooks Unity's log callback in Awake and builds a report for each new stack trace with device
 * info, log type, local time, message and trace. Only Error entries are sent to the server, as a
 * C2S_ERROR_REPORT message from a coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ErrorReporter : MonoBehaviour
{

	Dictionary<string, int> infoDict = new Dictionary<string, int> ();
	private string debugText = string.Empty;

	void Awake ()
	{
		Application.RegisterLogCallback (new Application.LogCallback (CaptureLog));
	}

	IEnumerator SendDebugToServer ()
	{
		Message msg = new Message (MessageHandler.C2S_ERROR_REPORT);
		msg.PutString (debugText);
		msg.Send ();
		msg = null;

		yield return new WaitForSeconds (0.1f);
	}

	private void CaptureLog (string condition, string stacktrace, LogType type)
	{
		// A stack trace already seen is skipped, so a repeating error is reported only once until
		// the dictionary is cleared.
		if (infoDict.ContainsKey (stacktrace)) {
			return;
		}

		// Once 51 traces are stored, the next new trace empties the dictionary, so old traces can
		// be reported again.
		if (infoDict.Count > 50)
			infoDict.Clear ();

		infoDict [stacktrace] = infoDict.Count;
		
		string stlin = "------------------------------------------------------------------------------\r\n";
		string deviceInfo = SystemInfo.deviceName + "\n" +
				     SystemInfo.operatingSystem + "\n" +
				     SystemInfo.deviceType.ToString () + "\n" +
				     SystemInfo.deviceModel + "\r\n";
		this.debugText = stlin + deviceInfo + type.ToString () + " " + DateTime.Now.ToString () + "\r\n" + condition + "\r\n" + stacktrace;
		if (type == LogType.Error) {
			base.StartCoroutine (this.SendDebugToServer ());
			if (!Application.isEditor) {
				SomethingReallyBadHappened();
			}
		}
	}

	private void SomethingReallyBadHappened()
	{
	}
}
