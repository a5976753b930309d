// A plain stand-in for the cross-promotion ad plug-in (its manager, banner and ad button): it prints
// what it is asked and shows no ad.
using System;
using UnityEngine;

public class IAS_Manager {
	public static readonly IAS_Manager Instance = new IAS_Manager();
	public void ResetMainBanners() { Console.WriteLine("IAS_Manager.ResetMainBanners()"); }
	public void ResetBackscreenBanners() { Console.WriteLine("IAS_Manager.ResetBackscreenBanners()"); }
}

public class PreBanner : MonoBehaviour {
	public void OnClick() { Console.WriteLine("PreBanner.OnClick()"); }
}

public class AdvertButton : MonoBehaviour {
	public static string adURL = "https://example.com/ad";
}
