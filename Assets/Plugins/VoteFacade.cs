/*
 * Gives a Java class the current Unity activity and a market string through its static Init,
 * holding the class handle from construction until Dispose.
 */
using System;
using UnityEngine;

public class VoteFacade : IDisposable
{
	private AndroidJavaClass cls_VoteFacade;

	public VoteFacade()
	{
		this.cls_VoteFacade = new AndroidJavaClass("com.unity3d.Plugin.VoteFacade");
	}

	public void Init(string market)
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			// Looked up afresh on each Init call.
			using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				this.cls_VoteFacade.CallStatic("Init", new object[]
				{
					androidJavaObject,
					market
				});
			}
		}
	}

	public void Dispose()
	{
		this.cls_VoteFacade.Dispose();
	}
}
