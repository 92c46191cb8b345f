using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Builds the ads scene as the example does, one AdsManager with its banners and icons.
public class AdsTests : IDisposable
{
	/// <summary>
	/// Holds every object made through Make. Dispose destroys them, so later tests neither find
	/// them nor run their pending Invokes.
	/// </summary>
	List<GameObject> goList = new List<GameObject>();
	AdsManager ads;

	GameObject Make( string name )
	{
		GameObject go = new GameObject( name );
		goList.Add( go );
		return go;
	}

	/// <summary>
	/// Rates are 2, 2 and 1. Passing bAdfuri false sets the Adfuri rate to 0, and bNend false
	/// leaves goNend null. The Android and iOS ids differ, so a test can tell which ones were
	/// taken.
	/// </summary>
	AdsManagerBanner Banner( bool bAdfuri = true, bool bNend = true, string imSpot = "banner-spot" )
	{
		AdsManagerBanner banner = Make( "Banner" ).AddComponent<AdsManagerBanner>();
		AdsDataClass.AdsDataBanner cb = banner.C_AdsDataBanner;
		if( bNend ) {
			cb.goNend = Make( "NendAdBanner" );
			cb.goNend.AddComponent<NendAdBanner>();
		}
		cb.NendApiKey_Android = "a-key";
		cb.NendApiKey_iOS = "i-key";
		cb.NendSpotId_Android = 1;
		cb.NendSpotId_iOS = 2;
		cb.ImSpotId_Android = imSpot;
		cb.iRateAdfuri = bAdfuri ? 2 : 0;
		cb.iRateNend = 2;
		cb.iRateIm = 1;
		cb.fSwitchTime = 10;
		cb.E_AdsPosH = AdsDataClass.enumAdsPosH.BOTTOM;
		return banner;
	}

	/// <summary>
	/// Only the Android Nend ids are set. The Nend rate is 2 and the i-mobile rate is 1.
	/// </summary>
	AdsManagerIcon Icon( string imSpot = "icon-spot" )
	{
		AdsManagerIcon icon = Make( "Icon" ).AddComponent<AdsManagerIcon>();
		AdsDataClass.AdsDataIcon ci = icon.C_AdsDataIcon;
		ci.goNend = Make( "NendAdIcon" );
		ci.goNend.AddComponent<NendAdIcon>();
		ci.NendApiKey_Android = "a-key";
		ci.NendSpotId_Android = 3;
		ci.ImSpotId_Android = imSpot;
		ci.iRateNend = 2;
		ci.iRateIm = 1;
		ci.fSwitchTime = 10;
		ci.iIconSize = 50;
		ci.iIconNum = 3;
		return icon;
	}

	/// <summary>
	/// Fields are set after AddComponent has run Awake, but before Time.Play(0) runs
	/// AdsManager.Start, which reads them. The language is reset because one test leaves English in
	/// the static.
	/// </summary>
	void Start( int width, int height, AdsManagerBanner[] banners, AdsManagerIcon[] icons, bool bAdfuri = true )
	{
		Screen.width = width;
		Screen.height = height;
		Application.systemLanguage = SystemLanguage.Japanese;
		GameObject goAdfuri = Make( "Adfurikun" );
		goAdfuri.AddComponent<AdfurikunUtility>();
		ads = Make( "AdsManager" ).AddComponent<AdsManager>();
		ads.bAdsDebug = true;
		ads.goAdfuri = bAdfuri ? goAdfuri : null;
		ads.ImPublisherId = "pub";
		ads.ImMediaId = "media";
		ads.CArr_AdsManagerBanner = banners;
		ads.CArr_AdsManagerIcon = icons;
		Time.Play( 0 );
	}

	public void Dispose()
	{
		foreach( GameObject go in goList ) {
			UnityEngine.Object.Destroy( go );
		}
	}

	static IMobileSdkAdsUnityPlugin.Control Im( int id ) { return IMobileSdkAdsUnityPlugin.controls[id]; }

	static string Shown( AdsDataClass.AdsDataBanner cb )
	{
		List<string> shown = new List<string>();
		// Index 0, because the single banner is numbered 0.
		if( AdfurikunUtility.instance.shownBanners.Contains( 0 ) ) shown.Add( "Adfuri" );
		if( cb.bUseNend && cb.gcNend.isShown ) shown.Add( "Nend" );
		if( cb.iImCtrlId != 0 && Im( cb.iImCtrlId ).visible ) shown.Add( "imobile" );
		// Names are joined in the order Adfuri, Nend, imobile, and the result is an empty string
		// when nothing shows. That way a single network matches strNowAdn exactly.
		return string.Join( ",", shown );
	}

	static string Shown( AdsDataClass.AdsDataIcon ci )
	{
		List<string> shown = new List<string>();
		if( ci.gcNend.isShown ) shown.Add( "Nend" );
		if( Im( ci.iImCtrlId ).visible ) shown.Add( "imobile" );
		return string.Join( ",", shown );
	}

	[Fact]
	public void BannerSetUpTakesAndroidIdsAndPlacesTheNendCopy()
	{
		AdsManagerBanner banner = Banner();
		GameObject goPrefab = banner.C_AdsDataBanner.goNend;
		banner.C_AdsDataBanner.iMarginBottom = 20;
		Start( 480, 800, new[] { banner }, new AdsManagerIcon[0] );

		AdsDataClass.AdsDataBanner cb = banner.C_AdsDataBanner;
		Assert.Equal( "banner-spot", cb.ImSpotId );
		Assert.Equal( ( "a-key", 1 ), ( cb.NendApiKey, cb.NendSpotId ) );
		Assert.True( cb.bUseAdfuri && cb.bUseNend );
		// The test expects goNend to be replaced by a copy, with gcNend being the NendAdBanner on
		// that copy.
		Assert.NotSame( goPrefab, cb.goNend );
		Assert.Same( cb.goNend.GetComponent<NendAdBanner>(), cb.gcNend );
		Assert.Equal( ( "i-key", 2 ), ( cb.gcNend.account.iOS.apiKey, cb.gcNend.account.iOS.spotID ) );
		Assert.Equal( new[] { NendAd.Gravity.BOTTOM, NendAd.Gravity.CENTER_HORIZONTAL }, cb.gcNend.gravity );
		Assert.False( cb.gcNend.automaticDisplay );
		// 20 at width 480 grows by a quarter of 10 to 22, then scales by 1.5 to 33; top stays 0.
		Assert.Equal( ( 33f, 0f ), ( cb.gcNend.margin.bottom, cb.gcNend.margin.top ) );
	}

	[Fact]
	public void BannerSetUpDropsAdfuriAndNendThatAreMissing()
	{
		AdsManagerBanner banner = Banner( bNend: false );
		// No Nend prefab and a null Adfuri object. The test expects both rates zeroed and both
		// flags off.
		Start( 320, 480, new[] { banner }, new AdsManagerIcon[0], bAdfuri: false );

		AdsDataClass.AdsDataBanner cb = banner.C_AdsDataBanner;
		Assert.Equal( ( 0, false, 0, false ), ( cb.iRateAdfuri, cb.bUseAdfuri, cb.iRateNend, cb.bUseNend ) );
	}

	[Fact]
	public void BannerImobileIsPlacedByPixelWithAMarginAndHidden()
	{
		AdsManagerBanner banner = Banner();
		banner.C_AdsDataBanner.iMarginBottom = 8;
		Start( 640, 640, new[] { banner }, new AdsManagerIcon[0] );

		AdsDataClass.AdsDataBanner cb = banner.C_AdsDataBanner;
		IMobileSdkAdsUnityPlugin.Control c = Im( cb.iImCtrlId );
		// 8 at ratio 2 grows to 10; 640 - (10 + 50) * 2 = 520, and the 320 px banner is centred.
		Assert.Equal( ( true, 160, 520, false ), ( c.bPixel, c.left, c.top, c.visible ) );
		Assert.Equal( ( "banner-spot", IMobileSdkAdsUnityPlugin.AdType.Banner ), ( c.spotId, c.adType ) );
		// bImPrepara shows that the preparation chain reached this slot's callback.
		Assert.True( cb.bUseIm && cb.bImPrepara );
	}

	[Fact]
	public void BannerImobileWithoutMarginIsPlacedByAlignment()
	{
		AdsManagerBanner banner = Banner();
		// No margin is set here, unlike in the pixel-placed case.
		Start( 480, 800, new[] { banner }, new AdsManagerIcon[0] );

		IMobileSdkAdsUnityPlugin.Control c = Im( banner.C_AdsDataBanner.iImCtrlId );
		Assert.Equal( ( false, IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM ), ( c.bPixel, c.align, c.valign ) );
	}

	[Fact]
	public void ImobileIsPreparedSlotBySlotAndSkippedWithoutSpotOrRate()
	{
		AdsManagerBanner noSpot = Banner( imSpot: "" );
		AdsManagerBanner banner = Banner( imSpot: "second-spot" );
		AdsManagerIcon noRate = Icon();
		noRate.C_AdsDataIcon.iRateIm = 0;
		AdsManagerIcon emptySpot = Icon( imSpot: "" );
		AdsManagerIcon icon = Icon( imSpot: "third-spot" );
		// The order is noSpot and banner, then noRate, emptySpot and icon. The chain must pass
		// over the three skipped slots to reach second-spot and third-spot.
		Start( 320, 480, new[] { noSpot, banner }, new[] { noRate, emptySpot, icon } );

		Assert.Equal( ( false, 0 ), ( noSpot.C_AdsDataBanner.bUseIm, noSpot.C_AdsDataBanner.iRateIm ) );
		Assert.Equal( ( false, 0 ), ( noRate.C_AdsDataIcon.bUseIm, noRate.C_AdsDataIcon.iRateIm ) );
		Assert.Equal( ( false, 0 ), ( emptySpot.C_AdsDataIcon.bUseIm, emptySpot.C_AdsDataIcon.iRateIm ) );
		Assert.Equal( "second-spot", Im( banner.C_AdsDataBanner.iImCtrlId ).spotId );
		Assert.Equal( "third-spot", Im( icon.C_AdsDataIcon.iImCtrlId ).spotId );
		// This is the third icon in the array, so it gets number 2 and debug record 2. The
		// expected text has two spaces after the arrow.
		Assert.Equal( 2, icon.C_AdsDataIcon.iNumber );
		Assert.Equal( "iImCtrlId =>  " + icon.C_AdsDataIcon.iImCtrlId + "\n", ads.CArr_AdsDebugIcon[2].strImIdData );
		Assert.True( banner.C_AdsDataBanner.bImPrepara && icon.C_AdsDataIcon.bImPrepara );
	}

	[Fact]
	public void BannerRotationShowsEachNetworkItsRateInACycleThenHides()
	{
		AdsManagerBanner banner = Banner();
		Start( 320, 480, new[] { banner }, new AdsManagerIcon[0] );
		AdsDataClass.AdsDataBanner cb = banner.C_AdsDataBanner;

		List<string> drawn = new List<string>();
		// Each Time.Play(10) covers one 10 s switch time. That gives five draws, one full cycle
		// for rates 2, 2 and 1.
		banner.setDispersion();
		for( int i = 0; i < 5; i++ ) {
			Assert.Equal( cb.strNowAdn, Shown( cb ) );
			Assert.Equal( "Now Adn => " + cb.strNowAdn + "\n", ads.CArr_AdsDebugBanner[0].strNowAdn );
			drawn.Add( cb.strNowAdn );
			Time.Play( 10 );
		}
		// Ordinal order puts capitals first, so imobile sorts last. The draws themselves may come
		// in any order.
		Assert.Equal( new[] { "Adfuri", "Adfuri", "Nend", "Nend", "imobile" }, drawn.OrderBy( s => s, StringComparer.Ordinal ) );

		banner.setHide();
		// After setHide, 100 s of Invokes must not bring anything back on screen.
		Time.Play( 100 );
		Assert.Equal( "", Shown( cb ) );
		Assert.Equal( "Now Adn => Hide\n", ads.CArr_AdsDebugBanner[0].strNowAdn );
	}

	[Fact]
	public void ImobileDrawnBeforeItIsPreparedIsDrawnAgainOnTheNextFrame()
	{
		// Only i-mobile can be drawn: the banner has no Adfuri or Nend, and the icon's Nend rate
		// is 0.
		AdsManagerBanner banner = Banner( bAdfuri: false, bNend: false );
		AdsManagerIcon icon = Icon();
		icon.C_AdsDataIcon.iRateNend = 0;
		Start( 320, 480, new[] { banner }, new[] { icon } );
		AdsDataClass.AdsDataBanner cb = banner.C_AdsDataBanner;
		AdsDataClass.AdsDataIcon ci = icon.C_AdsDataIcon;
		// Forced to false after setup, to mimic a draw made before preparation is done.
		cb.bImPrepara = ci.bImPrepara = false;

		banner.setDispersion();
		icon.setDispersion();
		Assert.False( Im( cb.iImCtrlId ).visible || Im( ci.iImCtrlId ).visible );

		cb.bImPrepara = ci.bImPrepara = true;
		Time.Play( 0 );
		Assert.True( Im( cb.iImCtrlId ).visible && Im( ci.iImCtrlId ).visible );
	}

	[Fact]
	public void BannerOutsideJapaneseShowsOnlyAdfuri()
	{
		AdsManagerBanner banner = Banner();
		Start( 320, 480, new[] { banner }, new AdsManagerIcon[0] );
		// Set after setup, so only the draws see English.
		Application.systemLanguage = SystemLanguage.English;

		for( int i = 0; i < 5; i++ ) {
			banner.setDispersion();
			Assert.Equal( "Adfuri", Shown( banner.C_AdsDataBanner ) );
		}
	}

	[Fact]
	public void IconSetUpClampsSizeAndCountAndPlacesTheNendRow()
	{
		AdsManagerIcon icon = Icon();
		AdsDataClass.AdsDataIcon ci = icon.C_AdsDataIcon;
		ci.iIconSize = 60;
		ci.iIconNum = 9;
		AdsManagerIcon scaled = Icon();
		AdsDataClass.AdsDataIcon cs = scaled.C_AdsDataIcon;
		cs.E_AdsPosH = AdsDataClass.enumAdsPosH.BOTTOM;
		cs.E_AdsPosW = AdsDataClass.enumAdsPosW.RIGHT;
		cs.iMarginBottom = 40;
		GameObject goPrefab = cs.goNend;
		Start( 640, 960, new AdsManagerBanner[0], new[] { icon, scaled } );

		// 60 is out of range, so 50, then 100 at ratio 2, capped to 57; 9 icons fall back to 1.
		Assert.Equal( ( 57, 1 ), ( ci.iIconSize, ci.iIconNum ) );
		Assert.NotSame( goPrefab, cs.goNend );
		Assert.Equal( new[] { NendAd.Gravity.BOTTOM, NendAd.Gravity.RIGHT }, cs.gcNend.gravity );
		// 40 grows by a quarter of 40 to 50, then scales by 2 to 100.
		Assert.Equal( 100f, cs.gcNend.margin.bottom );
		// The right margin of 12.4 is scaled by the ratio of 2.
		Assert.Equal( 12.4f * 2, cs.gcNend.margin.right );
		// Three icons: the first two carry a right margin of 28.2, and the last has none.
		Assert.Equal( new[] { 28.2f, 28.2f, 0f }, cs.gcNend.icon.Select( i => i.margin.right ) );
		Assert.All( cs.gcNend.icon, i => Assert.Equal( 57, i.size ) );
	}

	[Fact]
	public void IconImobileTakesTheIconParamsAndItsOwnPixelPlacement()
	{
		AdsManagerIcon icon = Icon();
		AdsDataClass.AdsDataIcon ci = icon.C_AdsDataIcon;
		ci.E_AdsPosW = AdsDataClass.enumAdsPosW.RIGHT;
		ci.iMarginTop = 10;
		ci.iMarginRight = 10;
		// A width of 320 gives a ratio of 1, so the top of 10 is the margin as set.
		Start( 320, 480, new AdsManagerBanner[0], new[] { icon } );

		IMobileSdkAdsUnityPlugin.Control c = Im( ci.iImCtrlId );
		// 320 - (10 + 50 * 3 + 3 * 18) = 106.
		Assert.Equal( ( true, 106, 10, false ), ( c.bPixel, c.left, c.top, c.visible ) );
		Assert.Equal( ( 50, 3, false ), ( c.iconParams.iconSize, c.iconParams.iconNumber, c.iconParams.iconTitleEnable ) );
		Assert.Equal( IMobileSdkAdsUnityPlugin.AdType.Icon, c.adType );
	}

	[Fact]
	public void IconRotationShowsEachNetworkItsRateInACycleThenHides()
	{
		AdsManagerIcon icon = Icon();
		Start( 320, 480, new AdsManagerBanner[0], new[] { icon } );
		AdsDataClass.AdsDataIcon ci = icon.C_AdsDataIcon;

		List<string> drawn = new List<string>();
		icon.setDispersion();
		for( int i = 0; i < 3; i++ ) {
			Assert.Equal( ci.strNowAdn, Shown( ci ) );
			Assert.Equal( "Now Adn => " + ci.strNowAdn + "\n", ads.CArr_AdsDebugIcon[0].strNowAdn );
			drawn.Add( ci.strNowAdn );
			Time.Play( 10 );
		}
		// Rates 2 and 1 give a three-draw cycle.
		Assert.Equal( new[] { "Nend", "Nend", "imobile" }, drawn.OrderBy( s => s, StringComparer.Ordinal ) );

		icon.setHide();
		Time.Play( 100 );
		Assert.Equal( "", Shown( ci ) );
		Assert.Equal( "Now Adn => Hide\n", ads.CArr_AdsDebugIcon[0].strNowAdn );
	}
}
