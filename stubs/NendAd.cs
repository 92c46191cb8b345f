// Stand-in for the Nend ad SDK, not the SDK: ad services are not rebuilt here. It keeps what the
// managers set and records whether each ad is on screen.
using UnityEngine;

namespace NendAd
{
	public enum BannerSize { SIZE_320X50 }
	public enum Gravity { TOP, BOTTOM, LEFT, RIGHT, CENTER_HORIZONTAL }
	public enum Orientation { PORTRAIT }

	[System.Serializable]
	public class Margin
	{
		public float left;
		public float top;
		public float right;
		public float bottom;
	}

	[System.Serializable]
	public class Icon
	{
		public int size;
		public bool spaceEnabled;
		public bool titleVisible;
		public string titleColor;
		public Gravity[] gravity;
		public Margin margin;
	}

	[System.Serializable]
	public class AccountId
	{
		public string apiKey;
		public int spotID;
	}

	[System.Serializable]
	public class Account
	{
		public AccountId android = new AccountId( );
		public AccountId iOS = new AccountId( );
	}

	public class NendAdView : MonoBehaviour
	{
		public Account account = new Account( );
		public bool automaticDisplay = true;
		public bool outputLog;
		public Gravity[] gravity;
		public Margin margin = new Margin( );
		public bool isShown { get; private set; }

		public void Show( ) { isShown = true; }
		public void Hide( ) { isShown = false; }
	}
}

public class NendAdBanner : NendAd.NendAdView
{
	public NendAd.BannerSize size;
}

public class NendAdIcon : NendAd.NendAdView
{
	public NendAd.Orientation orientation;
	public NendAd.Icon[] icon;
}
