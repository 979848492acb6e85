// Stand-in for the in-app billing service: a local catalogue; purchases never complete (unpaid).
using UnityEngine;

/// <summary>
/// Products come from a fixed local list with fixed price text. getProductByID gives null for an
/// unknown id, and RequestPurchase only writes a log line.
/// </summary>
public class ProductData
{
	public string name_id, price;
	public int id;
}

public static class InAppCore
{
	// 0..5: the cup packs TIER1..TIER6; 11, 12, 13: single characters; 14: all characters (MODEL_ALL).
	static readonly ProductData[] products = {
		P(1, "cups_tier1", "0,99 €"), P(2, "cups_tier2", "1,99 €"), P(3, "cups_tier3", "4,99 €"),
		P(4, "cups_tier4", "9,99 €"), P(5, "cups_tier5", "19,99 €"), P(6, "cups_tier6", "49,99 €"),
		P(11, "character_11", "1,99 €"), P(12, "character_12", "1,99 €"), P(13, "character_13", "1,99 €"),
		P(14, "character_all", "4,99 €") };

	static ProductData P(int id, string nameId, string price) { return new ProductData { id = id, name_id = nameId, price = price }; }

	public static ProductData[] getProductList() { return products; }
	public static ProductData getProductByID(int id) { return System.Array.Find(products, p => p.id == id); }
	public static void RequestPurchase(string productId) { Debug.Log("[billing] purchase of " + productId + " not completed (unpaid)"); }
}

public static class InAppsRunner
{
#pragma warning disable 67 // never raised: the prices are local and never change
	public static event System.Action eventPricesShoulUpdate;
#pragma warning restore 67
}
