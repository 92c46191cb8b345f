/*
 * Plain serializable data for the ad managers. A shared base holds rates, switch time, placement
 * and per-network ids, with banner and icon subclasses on top, plus the device and debug records
 * that AdsManager keeps.
 */
using UnityEngine;
using System;

//広告データクラス
public class AdsDataClass
{
	public enum enumAdsPosH { TOP, BOTTOM }
	public enum enumAdsPosW { LEFT, CENTER, RIGHT }

//バナー・アイコン共通の広告データ
	[Serializable]
	public class AdsDataBase
	{
		/// <summary>
		/// AdsManager.Start sets this to the slot's array index before AwakeBanner or AwakeIcon
		/// runs.
		/// </summary>
		public	int					iNumber;			//AdsManager内の番号

		public	float				fSwitchTime;		//切り替え時間(秒)
		public	enumAdsPosH			E_AdsPosH;
		public	int					iMarginTop;
		public	int					iMarginBottom;

	//出現率と表示数
		public	int					iRateNend;
		public	int					iRateIm;
		public	int					iDispNumNend;
		public	int					iDispNumIm;

		public	bool				bUseNend;
		public	bool				bUseIm;
		/// <summary>
		/// AdsManager.ImPreparaMng sets this when the slot reports that its i-mobile setup is done.
		/// </summary>
		public	bool				bImPrepara;

		public	string				strNowAdn;
		public	string				strPrevAdn;

	//Nend
		public	GameObject			goNend;				//プレハブ
		/// <summary>
		/// The tests expect setup to fill this and NendSpotId from the _Android values.
		/// </summary>
		public	string				NendApiKey;
		public	int					NendSpotId;
		public	string				NendApiKey_Android;
		public	int					NendSpotId_Android;
		public	string				NendApiKey_iOS;
		public	int					NendSpotId_iOS;

	//iモバイル
		public	string				ImSpotId;
		public	string				ImSpotId_Android;
		/// <summary>
		/// The tests treat 0 as no i-mobile control.
		/// </summary>
		public	int					iImCtrlId;
	}

//バナー広告データ
	[Serializable]
	public class AdsDataBanner : AdsDataBase
	{
		public	int					iRateAdfuri;
		public	int					iDispNumAdfuri;
		public	bool				bUseAdfuri;
		public	NendAdBanner		gcNend;
	}

//アイコン広告データ
	[Serializable]
	public class AdsDataIcon : AdsDataBase
	{
		public	enumAdsPosW			E_AdsPosW;
		public	int					iMarginLeft;
		public	int					iMarginRight;
		public	int					iIconSize;			//47～57
		public	int					iIconNum;			//1～5
		public	NendAdIcon			gcNend;
		public	IMobileIconParams	IMobileIconParams	=	new IMobileIconParams();	//ImPrepara()で設定
	}

//端末情報
	[Serializable]
	public class AdsDeviceInfo
	{
		/// <summary>
		/// On a 640 px wide screen this is 640 / 320 = 2.
		/// </summary>
		public	float				fRatioCalc;			//幅320基準の比率
		public	int					iWDensity;
		public	int					iHDensity;
		public	int					iAddMarginTop;
	}

//デバッグ表示
	[Serializable]
	public class AdsDebug
	{
		public	string				strEtc;
		public	string				strNowAdn;
		public	string				strImIdData;
	}
}
