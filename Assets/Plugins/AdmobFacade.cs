/*
 * Wraps a Java class reached through Unity's Android bridge. The constructor opens the class
 * handle, Init passes it the current Unity activity with a publisher id, the Show and Disable
 * methods forward argument-free static calls, and Dispose releases the handle.
 */
using System;
using UnityEngine;

public class AdmobFacade : IDisposable
{
	private AndroidJavaClass cls_AdmobFacade;

	public AdmobFacade()
	{
		this.cls_AdmobFacade = new AndroidJavaClass("com.unity3d.Plugin.AdmobFacade");
	}

	public void Init(string publisherId)
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			// The activity wrapper is disposed when this block ends; Java's Init receives it
			// first, ahead of the publisher id.
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				this.cls_AdmobFacade.CallStatic("Init", new object[]
				{
					androidJavaObject,
					publisherId
				});
			}
		}
	}

	public void ShowAdsBottomRight()
	{
		this.cls_AdmobFacade.CallStatic("ShowAdsBottomRight", new object[0]);
	}

	public void ShowAdsBottomLeft()
	{
		this.cls_AdmobFacade.CallStatic("ShowAdsBottomLeft", new object[0]);
	}

	public void ShowAdsTopRight()
	{
		this.cls_AdmobFacade.CallStatic("ShowAdsTopRight", new object[0]);
	}

	public void DisableAds()
	{
		this.cls_AdmobFacade.CallStatic("DisableAds", new object[0]);
	}

	public void Dispose()
	{
		this.cls_AdmobFacade.Dispose();
	}
}
