/*
 * Holds string constants for product name, version, company credit and a math asset folder path.
 */
using UnityEngine;

public class SlotGlobals {
	public const string PRODUCT_NAME = "Slots Creator Pro";
	public const string PRODUCT_VERSION = "1.12";
	public const string COMPANY = "Placeholder Studios 2016";
	
	public const string MATH_PATH = "Assets/SlotsCreatorPro/Math/";
}
