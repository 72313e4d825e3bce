/*
 * Logs game events as text: every public method passes a fixed event name and a value to Send,
 * which writes one line through AMLog; CustomEvent first folds its own name and parameters into
 * that value.
 */
using System.Collections.Generic;
using System.Text;
using AnalytiAll;

/// <summary>
/// Игровая аналитика: каждое событие пишется строкой через AMLog.
/// </summary>
public static class Analytics
{
	private static void Send(string eventName, string value)
	{
		// The line reads "name: value", so Tap("play") writes "Tap: play".
		AMLog.WriteLine(eventName + ": " + value);
	}

	public static void Tap(string buttonName) { Send("Tap", buttonName); }

	public static void AddItem(string item) { Send("AddItem", item); }

	public static void SpawnPlayer(string value) { Send("SpawnPlayer", value); }

	public static void KillBot(string value) { Send("KillBot", value); }

	public static void Die(string killer) { Send("Die", killer); }

	public static void LevelUp(string value) { Send("LevelUp", value); }

	public static void SkillRaise(string skill) { Send("SkillRaise", skill); }

	public static void PurchaseInAppSuccesful(string productId) { Send("PurchaseInAppSuccesful", productId); }

	public static void PurchaseInAppFail(string productId) { Send("PurchaseInAppFail", productId); }

	public static void RateUsSend(string stars) { Send("RateUsSend", stars); }

	/// <summary>
	/// The event name with its parameters as "key=value" pairs.
	/// </summary>
	public static void CustomEvent(string eventName, Dictionary<string, string> parameters = null)
	{
		StringBuilder sb = new StringBuilder(eventName);
		// Null or empty parameters leave just the event name as the value.
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				// Pairs follow the dictionary's enumeration order, each after a space: "Win" with
				// {"stage": "2"} gives "Win stage=2", logged as "CustomEvent: Win stage=2".
				sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
			}
		}
		Send("CustomEvent", sb.ToString());
	}
}
