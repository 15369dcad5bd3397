/*
 * Bridges to a Java class through Unity's Android interop: Init hands it the current Unity
 * activity, OpenIntent forwards a string code, and Dispose releases the class handle opened in the
 * constructor.
 */
using System;
using UnityEngine;

public class IntentFacade : IDisposable
{
	private AndroidJavaClass cls_IntentFacade;

	public IntentFacade()
	{
		this.cls_IntentFacade = new AndroidJavaClass("com.unity3d.Plugin.IntentFacade");
	}

	public void Init()
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				this.cls_IntentFacade.CallStatic("Init", new object[]
				{
					androidJavaObject
				});
			}
		}
	}

	/// <summary>
	/// The code string goes through unchanged as the sole argument.
	/// </summary>
	public void OpenIntent(string code)
	{
		this.cls_IntentFacade.CallStatic("OpenIntent", new object[]
		{
			code
		});
	}

	public void Dispose()
	{
		this.cls_IntentFacade.Dispose();
	}
}
