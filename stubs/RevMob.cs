// Stand-in for the RevMob ad service's SDK, which can't be had here: it shows no ad, it prints
// that one was shown.
using System;
using System.Collections.Generic;

public class RevMob
{
	public static RevMob Start (Dictionary<string, string> appIds, string gameObjectName)
	{
		return new RevMob ();
	}

	public void ShowFullscreen ()
	{
		Console.WriteLine ("RevMob: full-screen ad shown");
	}
}

public class RevMobBanner
{
}

public class RevMobFullscreen
{
}
