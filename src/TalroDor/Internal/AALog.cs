using UnityEngine;
using System;

namespace TalroDor.Internal {
	/// <summary>
	/// Utility class that logs messages with a fixed tag.
	/// </summary>
	public static class AALog {
		private static bool DEBUG = false;
		private static AALogLevel _logLevel;

		public static void SetLogLevel(AALogLevel level) {
			_logLevel = level;
		}

		private const string TAG = "QUADANO";


		/// <summary>
		/// Normal logging, only in the editor or when debugging is on.
		/// </summary>
		/// <param name="tag">Class that the message is called from.</param>
		/// <param name="message">The message that is logged.</param>
		public static void Log(string tag, string message) {
			if(Application.isEditor || DEBUG)
				Debug.Log(Format(tag, message));
		}

		/// <summary>
		/// Unity Log. Error logging. Circumvents Debug flags.
		/// </summary>
		/// <param name="tag">Class that the message is called from.</param>
		/// <param name="message">The message that is logged.</param>
		public static void LogE(string tag, string message) {
			Debug.LogError(Format(tag, message));
		}

		/// <summary>
		/// Unity Log. Warning logging. Circumvents Debug flags.
		/// </summary>
		/// <param name="tag">Class that the message is called from.</param>
		/// <param name="message">The message that is logged.</param>
		public static void LogW(string tag, string message) {
			Debug.LogWarning(Format(tag, message));
		}


		/// <summary>
		/// Formats given message with the current time and the tag.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		private static string Format(string tag, string message) {
			return System.String.Format("{0} - {1}/{2}: {3}", DateTime.Now, TAG, tag, message);
		}
	}
}
