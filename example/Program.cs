using System;
using System.Collections.Generic;
using UnityEngine;
using MyDefine;

// Plays the host's part: builds what the scene and the inspector would, then plays time as the
// game's scenes would, printing what is on screen at each step.
public class Program
{
	static AdsManagerBanner	banner;
	static AdsManagerIcon	icon;

	public static void Main( )
	{
	//端末
		Screen.width					=	480;
		Screen.height					=	800;
		Application.systemLanguage		=	SystemLanguage.Japanese;

	//広告
		GameObject goAdfuri				=	new GameObject( "Adfurikun" );
		goAdfuri.AddComponent<AdfurikunUtility>();

		banner							=	new GameObject( "AdsManagerBanner" ).AddComponent<AdsManagerBanner>();
		AdsDataClass.AdsDataBanner cb	=	banner.C_AdsDataBanner;
		cb.goNend						=	new GameObject( "NendAdBanner" );
		cb.goNend.AddComponent<NendAdBanner>();
		// The chained assignment gives both platforms the same key. The tests expect setup to take
		// the Android values.
		cb.NendApiKey_Android			=	cb.NendApiKey_iOS	=	"banner-api-key";
		cb.NendSpotId_Android			=	cb.NendSpotId_iOS	=	1001;
		cb.ImSpotId_Android				=	"banner-spot";
		// Banner rates 2, 2 and 1 add up to 5. The tests expect each five-draw cycle to show
		// Adfuri twice, Nend twice and i-mobile once.
		cb.iRateAdfuri					=	2;
		cb.iRateNend					=	2;
		cb.iRateIm						=	1;
		cb.fSwitchTime					=	30;
		cb.E_AdsPosH					=	AdsDataClass.enumAdsPosH.BOTTOM;
		cb.iMarginBottom				=	10;

		icon							=	new GameObject( "AdsManagerIcon" ).AddComponent<AdsManagerIcon>();
		AdsDataClass.AdsDataIcon ci		=	icon.C_AdsDataIcon;
		ci.goNend						=	new GameObject( "NendAdIcon" );
		ci.goNend.AddComponent<NendAdIcon>();
		ci.NendApiKey_Android			=	ci.NendApiKey_iOS	=	"icon-api-key";
		ci.NendSpotId_Android			=	ci.NendSpotId_iOS	=	2001;
		ci.ImSpotId_Android				=	"icon-spot";
		ci.iRateNend					=	1;
		ci.iRateIm						=	1;
		ci.fSwitchTime					=	30;
		ci.E_AdsPosH					=	AdsDataClass.enumAdsPosH.TOP;
		ci.E_AdsPosW					=	AdsDataClass.enumAdsPosW.RIGHT;
		ci.iIconSize					=	50;
		ci.iIconNum						=	3;
		ci.iMarginTop					=	10;
		ci.iMarginRight					=	10;

		AdsManager ads					=	new GameObject( "AdsManager" ).AddComponent<AdsManager>();
		ads.bAdsDebug					=	true;
		ads.goAdfuri					=	goAdfuri;
		ads.ImPublisherId				=	"publisher";
		ads.ImMediaId					=	"media";
		// These arrays must be set before Time.Play runs AdsManager.Start. Start numbers the slots
		// by their index here, so the banner becomes number 0.
		ads.CArr_AdsManagerBanner		=	new AdsManagerBanner[] { banner };
		ads.CArr_AdsManagerIcon			=	new AdsManagerIcon[] { icon };

	//キャラクター
		CharaFaceChange face			=	new GameObject( "CharaFace" ).AddComponent<CharaFaceChange>();
		face.goFace						=	Parts( face, typeof( FaceType ) );
		face.goHair						=	Parts( face, typeof( HairType ) );
		new GameObject( "CharaManager" ).AddComponent<CharaManager>();

		Time.Play( 0 );
		Print( "start" );

		banner.setDispersion();
		icon.setDispersion();
		Print( "rotation started" );
		// Each step is one 30 s switch time for both slots.
		for( int i = 1; i <= 4; i++ ) {
			Time.Play( 30 );
			Print( "after " + ( i * 30 ) + " s" );
		}

		banner.setHide();
		icon.setHide();
		Time.Play( 60 );
		Print( "hidden" );

		CharaManager.Instance.ChangeCharaStand( EnumCharaType.Type_C );
		Print( "character Type_C" );
		CharaManager.Instance.ChangeCharaStandinPlaying( 0 );
		Print( "character, random normal pose" );
	}

	/// <summary>
	/// Makes one inactive child of the face object per enum name, in value order. Index n then
	/// matches enum value n, which CharaFaceChange.ShowOnly relies on.
	/// </summary>
	static GameObject[] Parts( CharaFaceChange face, Type enumType )
	{
		List<GameObject> goList	=	new List<GameObject>();
		foreach( string strName in Enum.GetNames( enumType ) ) {
			GameObject go		=	new GameObject( enumType.Name + "." + strName );
			go.transform.parent	=	face.transform;
			go.SetActive( false );
			goList.Add( go );
		}
		return goList.ToArray();
	}

	static void Print( string strStep )
	{
		Console.WriteLine( "== " + strStep );
		// Adfuri banner index 0 is this banner's number. The icon has no Adfuri part, so it passes
		// false.
		Console.WriteLine( "  banner: " + Shown( AdfurikunUtility.instance.shownBanners.Contains( 0 ), banner.C_AdsDataBanner.gcNend, banner.C_AdsDataBanner.iImCtrlId ) );
		Console.WriteLine( "  icon:   " + Shown( false, icon.C_AdsDataIcon.gcNend, icon.C_AdsDataIcon.iImCtrlId ) );

		List<string> view	=	new List<string>();
		foreach( Transform child in CharaManager.Instance.transform ) {
			view.Add( child.gameObject.name );
		}
		Console.WriteLine( "  chara:  " + ( view.Count == 0 ? "none" : string.Join( ", ", view ) ) + " / " + Active( CharaFaceChange.Instance.goFace ) + " / " + Active( CharaFaceChange.Instance.goHair ) );
	}

	static string Shown( bool bAdfuri, NendAd.NendAdView gcNend, int iImCtrlId )
	{
		List<string> shown	=	new List<string>();
		if( bAdfuri ) {
			shown.Add( "Adfuri" );
		}
		// gcNend stays null until the slot's Nend setup has run.
		if( gcNend != null && gcNend.isShown ) {
			shown.Add( "Nend" );
		}
		if( IMobileSdkAdsUnityPlugin.controls.ContainsKey( iImCtrlId ) && IMobileSdkAdsUnityPlugin.controls[iImCtrlId].visible ) {
			shown.Add( "imobile" );
		}
		return shown.Count == 0 ? "none" : string.Join( ", ", shown );
	}

	static string Active( GameObject[] goArray )
	{
		List<string> active	=	new List<string>();
		foreach( GameObject go in goArray ) {
			if( go.activeSelf ) {
				active.Add( go.name );
			}
		}
		return active.Count == 0 ? "none" : string.Join( ", ", active );
	}
}
