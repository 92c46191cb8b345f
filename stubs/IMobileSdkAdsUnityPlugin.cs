// Stand-in for the i-mobile ad SDK, not the SDK: ad services are not rebuilt here. It keeps each
// control's spot, position and visibility.
using System.Collections.Generic;

public class IMobileIconParams
{
	public int iconSize;
	public int iconNumber;
	public bool iconTitleEnable;
}

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType { Banner, Icon }
	public enum AdAlignPosition { LEFT, CENTER, RIGHT }
	public enum AdValignPosition { TOP, BOTTOM }

	public class Control
	{
		public string spotId;
		public AdType adType;
		public int left;
		public int top;
		public AdAlignPosition align;
		public AdValignPosition valign;
		public bool bPixel;
		public IMobileIconParams iconParams;
		public bool visible = true;
	}

	public static readonly Dictionary<int, Control> controls = new Dictionary<int, Control>( );
	static readonly HashSet<string> registered = new HashSet<string>( );
	static readonly HashSet<string> started = new HashSet<string>( );

	/// <summary>
	/// publisherId and mediaId are ignored here, while the i-mobile SDK uses them to register the
	/// spot.
	/// </summary>
	public static void registerInline( string publisherId, string mediaId, string spotId ) { registered.Add( spotId ); }

	public static void start( string spotId ) {
		if( registered.Contains( spotId ) ) {
			started.Add( spotId );
		}
	}

	// By pixel position.
	public static int show( string spotId, AdType adType, int left, int top, IMobileIconParams iconParams = null ) {
		return Add( new Control { spotId = spotId, adType = adType, left = left, top = top, bPixel = true, iconParams = iconParams } );
	}

	// By alignment.
	public static int show( string spotId, AdType adType, AdAlignPosition align, AdValignPosition valign, IMobileIconParams iconParams = null ) {
		return Add( new Control { spotId = spotId, adType = adType, align = align, valign = valign, iconParams = iconParams } );
	}

	// 0 where the spot was not registered and started.
	static int Add( Control control ) {
		if( !started.Contains( control.spotId ) ) {
			return 0;
		}
		// The control is only recorded and nothing is drawn, while the i-mobile SDK shows an ad.
		controls.Add( controls.Count + 1, control );
		return controls.Count;
	}

	public static void setVisibility( int id, bool visible ) {
		if( controls.ContainsKey( id ) ) {
			controls[id].visible = visible;
		}
	}
}
