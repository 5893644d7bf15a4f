// Stand-in for the Metaps analytics SDK: sends nothing, each call logs one line.
using UnityEngine;

/// <summary>
/// Writes each call's arguments to the Unity log, with prices in invariant-culture form.
/// </summary>
public class MetapsAnalyticsScript : MonoBehaviour
{
	public string iosApplicationId;
	public string androidApplicationId;

	public static void TrackEvent(string category, string name)
	{
		Debug.Log("Metaps TrackEvent " + category + " " + name);
	}

	public static void TrackPurchase(string productId, double price, string currency)
	{
		Debug.Log("Metaps TrackPurchase " + productId + " " + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency);
	}

	public static void TrackSpend(string category, string name, int value)
	{
		Debug.Log("Metaps TrackSpend " + category + " " + name + " " + value);
	}

	public static void SetUserProfile(string key, string value)
	{
		Debug.Log("Metaps SetUserProfile " + key + " " + value);
	}
}
