// A plain stand-in for the banner ad plug-in: it prints what it is asked and shows no ad.
using System;

public class AdmobAd {
	public enum BannerAdType { Banner }
	public enum AdLayout { Bottom }
}

public class AdMob_Manager {
	public static readonly AdMob_Manager Instance = new AdMob_Manager();
	public void LoadBanner(AdmobAd.BannerAdType type, AdmobAd.AdLayout layout, bool hide) { Console.WriteLine("AdMob_Manager.LoadBanner(" + type + ", " + layout + ", " + hide + ")"); }
	public void HideBanner(bool hide) { Console.WriteLine("AdMob_Manager.HideBanner(" + hide + ")"); }
	public void ShowBanner() { Console.WriteLine("AdMob_Manager.ShowBanner()"); }
}
