/*
 * Drives one banner ad slot across the Adfuri, Nend and imobile networks. AwakeBanner decides
 * which networks are usable and builds the Nend banner on the way, while ImPrepara separately
 * registers the imobile banner and reports back to AdsManager. Once running, setDispersion picks a
 * network by weighted draw from the remaining per-network quotas, setShowExec hides the old
 * network when the pick changes and shows the new one, and setDispersion reschedules itself every
 * fSwitchTime seconds. setHide cancels that schedule and hides everything. All slot state lives in
 * C_AdsDataBanner, and device metrics and debug slots come from the AdsManager singleton.
 */
using UnityEngine;
using System;

public class AdsManagerBanner : MonoBehaviour
{
	/// <summary>
	/// Holds the rates, display counts, keys, use flags and the current and previous network names
	/// that every method here reads or writes.
	/// </summary>
	public AdsDataClass.AdsDataBanner	C_AdsDataBanner = new AdsDataClass.AdsDataBanner();	//バナー広告データクラスの生成

	/// <summary>
	/// Scratch reference to the cloned Nend object, cleared as soon as its fields are copied.
	/// </summary>
	GameObject	goTmp;
	
	private void	Awake()
	{
	//「Hierarchy」から消えないように
		DontDestroyOnLoad( this.gameObject);
	}

	/// <summary>
	/// Must run before setDispersion: a network whose rate is zeroed here adds nothing to the
	/// weighted total, so it can never be drawn.
	/// </summary>
	public void	AwakeBanner() {

	//保存されているSpotIdのセット
		C_AdsDataBanner.ImSpotId	=	C_AdsDataBanner.ImSpotId_Android;

	//保存されているAPI/SpotIdの入れ替え
		C_AdsDataBanner.NendApiKey	=	C_AdsDataBanner.NendApiKey_Android;
		C_AdsDataBanner.NendSpotId	=	C_AdsDataBanner.NendSpotId_Android;

	//Adfuriが無い場合
		if( (AdsManager.instance.goAdfuri != null) && (0 < C_AdsDataBanner.iRateAdfuri) ) {
			C_AdsDataBanner.bUseAdfuri	=	true;
		}
		else {
			C_AdsDataBanner.iRateAdfuri	=	0;
			C_AdsDataBanner.bUseAdfuri	=	false;
		}

	//Nendが無い場合
		if( (C_AdsDataBanner.goNend != null) &&
			(0 < C_AdsDataBanner.iRateNend) &&
			(C_AdsDataBanner.NendApiKey != null) && (C_AdsDataBanner.NendSpotId != 0) ) {

			// NendPrepara sets bUseNend itself, and can still turn it off if the prefab lacks the
			// banner component.
			NendPrepara();
		}
		else {
			C_AdsDataBanner.iRateNend	=	0;
			C_AdsDataBanner.bUseNend	=	false;
		}

	//iモバイルはImPrepara()で。
	}

//Nendの準備
	void	NendPrepara() {

	//プレハブから「NendAdBanner.cs」の取得
		C_AdsDataBanner.gcNend	=	C_AdsDataBanner.goNend.GetComponent<NendAdBanner>();

		// Without the component the slot is disabled the same way AwakeBanner disables it.
		if( C_AdsDataBanner.gcNend == null ) {
			C_AdsDataBanner.iRateNend	=	0;
			C_AdsDataBanner.bUseNend	=	false;
			return;
		}

	//API/SpotIdのセット
	//Androidの場合
		C_AdsDataBanner.gcNend.account.android.apiKey		=	C_AdsDataBanner.NendApiKey_Android;
		C_AdsDataBanner.gcNend.account.android.spotID		=	C_AdsDataBanner.NendSpotId_Android;

	//iOSの場合
		C_AdsDataBanner.gcNend.account.iOS.apiKey			=	C_AdsDataBanner.NendApiKey_iOS;
		C_AdsDataBanner.gcNend.account.iOS.spotID			=	C_AdsDataBanner.NendSpotId_iOS;

	//表示サイズの選択
		C_AdsDataBanner.gcNend.size							=	NendAd.BannerSize.SIZE_320X50;

	//自動表示のOFF
		C_AdsDataBanner.gcNend.automaticDisplay				=	false;

	//Debug時にLogを出す
		if( AdsManager.instance.bAdsDebug == true ) {
			C_AdsDataBanner.gcNend.outputLog				=	true;
		}
		else {
			C_AdsDataBanner.gcNend.outputLog				=	false;
		}
	//Gravityの表示位置
		C_AdsDataBanner.gcNend.gravity						=	new NendAd.Gravity[2];

		if( C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM ) {
			C_AdsDataBanner.gcNend.gravity[0]				=	NendAd.Gravity.BOTTOM;
		}
		else {
			C_AdsDataBanner.gcNend.gravity[0]				=	NendAd.Gravity.TOP;
		}

		C_AdsDataBanner.gcNend.gravity[1]					=	NendAd.Gravity.CENTER_HORIZONTAL;

	//Margine指定
		int	iMarginBottom	=	C_AdsDataBanner.iMarginBottom;
		int	iMarginTop		=	C_AdsDataBanner.iMarginTop;

	//解像度対応(SP/HD)
		if( AdsManager.instance.C_AdsDeviceInfo.fRatioCalc != 1.0f ) {
		//Bottomが0じゃ無い場合の調整
			if( 0 < iMarginBottom ) {
				int	iAdjust	=	(int)( iMarginBottom * ( AdsManager.instance.C_AdsDeviceInfo.iWDensity / 320.0f ) ) - iMarginBottom;
				iMarginBottom	+=	iAdjust / 4;
			}
		//Topが0じゃ無い場合の調整
			if( 0 < iMarginTop ) {
				int	iAdjust	=	(int)( iMarginTop * ( AdsManager.instance.C_AdsDeviceInfo.iWDensity / 320.0f ) ) - iMarginTop;
				iMarginTop		+=	iAdjust / 4;
			}
		}

		// Only the margin on the banner's own edge is applied and the opposite one is forced to 0;
		// 22 with fRatioCalc 1.5 and iAddMarginTop 0 gives 33.
		if( ( 0 < iMarginBottom ) && ( C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM ) ) {
			C_AdsDataBanner.gcNend.margin.bottom			=	(int)( iMarginBottom * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc ) + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop;
		}
		else {
			C_AdsDataBanner.gcNend.margin.bottom			=	0;
		}

		if( ( 0 < iMarginTop ) && ( C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.TOP ) ) {
			C_AdsDataBanner.gcNend.margin.top				=	(int)( iMarginTop * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc ) + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop;
		}
		else {
			C_AdsDataBanner.gcNend.margin.top				=	0;
		}

		C_AdsDataBanner.gcNend.margin.left					=	0;
		C_AdsDataBanner.gcNend.margin.right					=	0;

		// The prefab is configured first and then cloned so the clone carries these settings;
		// afterwards goNend and gcNend point at the clone, not the prefab.
		goTmp												=	Instantiate( C_AdsDataBanner.goNend ) as GameObject;
		C_AdsDataBanner.gcNend								=	goTmp.GetComponent<NendAdBanner>();
		C_AdsDataBanner.goNend								=	goTmp;

		goTmp												=	null;

		C_AdsDataBanner.bUseNend							=	true;
	}

//イメディアの準備
	public void ImPrepara() {

	//SpotId が無い場合
		if( ( C_AdsDataBanner.ImSpotId == null ) || ( C_AdsDataBanner.ImSpotId == "" )  || ( C_AdsDataBanner.iRateIm <= 0 ) ) {
			// Both this path and the success path end in ImPreparaMng("Banner"), so the manager
			// hears back whether or not imobile is used.
			C_AdsDataBanner.bUseIm	=	false;
			C_AdsDataBanner.iRateIm	=	0;

		//初期化(失敗)
			AdsManager.instance.ImPreparaMng( "Banner" );
			return;
		}

		C_AdsDataBanner.bUseIm	=	true;

	//VerticalAlignmnet指定
		IMobileSdkAdsUnityPlugin.AdValignPosition	E_Place;

		if( C_AdsDataBanner.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM ) {
			E_Place	=	IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM;
		}
		else {
			E_Place	=	IMobileSdkAdsUnityPlugin.AdValignPosition.TOP;
		}

	//HorizontalAlignment指定
		IMobileSdkAdsUnityPlugin.AdAlignPosition	E_Align	=	IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER;

	//Margine指定
		int		iMarginBottom		=	C_AdsDataBanner.iMarginBottom;
		int		iMarginTop			=	C_AdsDataBanner.iMarginTop;
		int		iSetMarginTop		=	0;
		int		iSetMarginLeft		=	0;

		// When set, show is called with pixel offsets instead of alignment values; this happens
		// only when the edge the banner sits on has a positive margin.
		bool	bMarginOverWrite	=	false;

		if( ( ( E_Place == IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM ) && ( 0 < iMarginBottom ) ) ||
			( ( E_Place == IMobileSdkAdsUnityPlugin.AdValignPosition.TOP ) && ( 0 < iMarginTop ) ) ) {

		//本来行く設定は切って、退避
			bMarginOverWrite		=	true;

		//解像度対応(SP/HD)
			if( AdsManager.instance.C_AdsDeviceInfo.fRatioCalc != 1.0f ) {
			//Bottomが0じゃ無い場合の調整
				if( 0 < iMarginBottom ) {
					int	iAdjust	=	(int)( iMarginBottom * ( AdsManager.instance.C_AdsDeviceInfo.iWDensity / 320.0f ) ) - iMarginBottom;
					iMarginBottom	+=	iAdjust / 4;
				}
			//Topが0じゃ無い場合の調整
				if( 0 < iMarginTop ) {
					int	iAdjust	=	(int)( iMarginTop * ( AdsManager.instance.C_AdsDeviceInfo.iWDensity / 320.0f ) ) - iMarginTop;
					iMarginTop		+=	iAdjust / 4;
				}

				int	iAdjustWidth	=	AdsManager.instance.C_AdsDeviceInfo.iWDensity - 320;
				// Centering is done by hand because alignment is dropped in offset mode: iWDensity
				// 480 gives (480-320)/2 = 80; with fRatioCalc 1 the left offset stays 0.
				iSetMarginLeft		=	iAdjustWidth / 2;
			}

			switch( E_Place ) {
				case IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM:

					// A bottom banner's top offset is measured down from the screen height:
					// iHDensity 800, margin 10 and fRatioCalc 1.5 give 800 - 60*1.5 = 710, plus
					// iAddMarginTop.
					iSetMarginTop	=	(int)( AdsManager.instance.C_AdsDeviceInfo.iHDensity - ( iMarginBottom + 50 )  * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc ) + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop;
					break;

				case IMobileSdkAdsUnityPlugin.AdValignPosition.TOP:

					iSetMarginTop	=	(int)( iMarginTop * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc ) + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop;
					break;
			}
		}

	//パブリッシャーの登録
		IMobileSdkAdsUnityPlugin.registerInline( AdsManager.instance.ImPublisherId , AdsManager.instance.ImMediaId , C_AdsDataBanner.ImSpotId );

	//表示開始
		IMobileSdkAdsUnityPlugin.start( C_AdsDataBanner.ImSpotId );

	//バナー広告表示
		if( bMarginOverWrite == true ) {
			C_AdsDataBanner.iImCtrlId	=	IMobileSdkAdsUnityPlugin.show( C_AdsDataBanner.ImSpotId , IMobileSdkAdsUnityPlugin.AdType.Banner , iSetMarginLeft , iSetMarginTop );
		}
		else {
			C_AdsDataBanner.iImCtrlId	=	IMobileSdkAdsUnityPlugin.show( C_AdsDataBanner.ImSpotId , IMobileSdkAdsUnityPlugin.AdType.Banner , E_Align , E_Place );
		}

	//一旦非表示に
		if( C_AdsDataBanner.iImCtrlId != 0 ) {
			IMobileSdkAdsUnityPlugin.setVisibility( C_AdsDataBanner.iImCtrlId, false );
		}

	//初期化(成功)
		AdsManager.instance.ImPreparaMng( "Banner" );
	}

	/// <summary>
	/// strAdn must be "Adfuri", "Nend" or "imobile"; any other value, including null, matches no
	/// case and does nothing, and a network whose use flag is false is ignored.
	/// </summary>
	public void	setShow( string strAdn, bool bShow ) {

	//デバッグ
		if( AdsManager.instance.bAdsDebug == true ) {
			AdsManager.instance.CArr_AdsDebugBanner[C_AdsDataBanner.iNumber].strEtc		=	"setShow " + strAdn +" "+ bShow + "\n";
		}

		switch(strAdn){
	//Adfuri
			case "Adfuri":
				if( C_AdsDataBanner.bUseAdfuri ) {
					if( bShow ) {
						AdfurikunUtility.instance.showBannerAd( 0 );
					}
					else {
						AdfurikunUtility.instance.hideBannerAd( 0 );
					}
				}
				break;
	//Nend
			case "Nend":
				if( C_AdsDataBanner.bUseNend ) {
					if( bShow ) {
						C_AdsDataBanner.gcNend.Show();
					}
					else {
						C_AdsDataBanner.gcNend.Hide();
					}
				}
				break;
	//imobile
			case "imobile":
				if( C_AdsDataBanner.bUseIm ) {
				//初回表示で、表/非表示が無い状態
					if( C_AdsDataBanner.bImPrepara ) {
						IMobileSdkAdsUnityPlugin.setVisibility( C_AdsDataBanner.iImCtrlId, bShow );
					}
				//再表示
					else {
						if( bShow ) {
							// Drawn again on the next frame, so a draw that only imobile can win does not recurse.
							Invoke( "setDispersion" , 0.0f );
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Clearing strNowAdn and strPrevAdn lets the next setShowExec see no previous network and skip
	/// its hide-all step.
	/// </summary>
	public void	setHide() {
		CancelInvoke( "setDispersion" );		//Dispersion処理すべて止める

	//使用している広告をすべてhide
		if( C_AdsDataBanner.bUseAdfuri ) {
			setShow( "Adfuri", false );
		}
		if( C_AdsDataBanner.bUseNend ) {
			setShow( "Nend", false );
		}
		if( C_AdsDataBanner.bUseIm ) {
			setShow( "imobile", false );
		}
		C_AdsDataBanner.strNowAdn	=	null;
		C_AdsDataBanner.strPrevAdn	=	null;

	//デバッグ
		if( AdsManager.instance.bAdsDebug == true ) {
			AdsManager.instance.CArr_AdsDebugBanner[C_AdsDataBanner.iNumber].strNowAdn	=	"Now Adn => Hide\n";
		}
	}

	public void	setDispersion() {
		// Dropping any pending call first keeps a single rotation timer running.
		CancelInvoke( "setDispersion" );		//Dispersion処理すべて止める

	//日本語以外は、Adfuriだけ。
		if( Application.systemLanguage != SystemLanguage.Japanese ) {
			setShow( "Adfuri", true );
		}
		else {
		//全数と消化数が異常な場合
			int	iTotal		=	C_AdsDataBanner.iRateAdfuri + C_AdsDataBanner.iRateNend + C_AdsDataBanner.iRateIm;
			int	iDispTotal	=	C_AdsDataBanner.iDispNumAdfuri + C_AdsDataBanner.iDispNumNend + C_AdsDataBanner.iDispNumIm;
			int	iRemain		=	iTotal - iDispTotal;

			if( iRemain <= 0 ) {
				C_AdsDataBanner.iDispNumAdfuri	=	0;
				C_AdsDataBanner.iDispNumNend	=	0;
				C_AdsDataBanner.iDispNumIm		=	0;
				iRemain							=	iTotal;
			}

			// Saved so setShowExec can tell whether the network changed.
			C_AdsDataBanner.strPrevAdn	=	C_AdsDataBanner.strNowAdn;

			// Range excludes its upper bound, so iRand is 1..iRemain; rates 3/2/1 with counts
			// 1/0/0 give iRemain 5, where 1-2 picks Adfuri, 3-4 Nend and 5 imobile.
			int	iRand	=	UnityEngine.Random.Range( 1, iRemain + 1 );

			if( iRand <= C_AdsDataBanner.iRateAdfuri - C_AdsDataBanner.iDispNumAdfuri ) {
				C_AdsDataBanner.strNowAdn	=	"Adfuri";
				C_AdsDataBanner.iDispNumAdfuri++;
			}
			else if( iRand <= ( C_AdsDataBanner.iRateAdfuri - C_AdsDataBanner.iDispNumAdfuri ) + ( C_AdsDataBanner.iRateNend - C_AdsDataBanner.iDispNumNend ) ) {
				C_AdsDataBanner.strNowAdn	=	"Nend";
				C_AdsDataBanner.iDispNumNend++;
			}
			else if( iRand <= iRemain ) {
				C_AdsDataBanner.strNowAdn	=	"imobile";
				C_AdsDataBanner.iDispNumIm++;
			}
			else {
				C_AdsDataBanner.strNowAdn	=	"Error";
			}
		}

	//表示
		setShowExec();

	//Invoke
		Invoke( "setDispersion" , C_AdsDataBanner.fSwitchTime );
	}


	public void setShowExec() {
	//Prev/Nowが違う
		if( ( C_AdsDataBanner.strPrevAdn != null ) && ( C_AdsDataBanner.strNowAdn != C_AdsDataBanner.strPrevAdn ) ) {
		//使用している広告をすべてhide
			if( C_AdsDataBanner.bUseAdfuri ) {
				setShow( "Adfuri", false );
			}
			if( C_AdsDataBanner.bUseNend ) {
				setShow( "Nend", false );
			}
			if( C_AdsDataBanner.bUseIm ) {
				setShow( "imobile", false );
			}
		}

	//デバッグ
		if( AdsManager.instance.bAdsDebug == true ) {
			AdsManager.instance.CArr_AdsDebugBanner[C_AdsDataBanner.iNumber].strNowAdn	=	"Now Adn => "+ C_AdsDataBanner.strNowAdn + "\n";
		}

		setShow( C_AdsDataBanner.strNowAdn, true );
	}
}
