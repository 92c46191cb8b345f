/*
 * Owns the ad slots. Awake publishes the instance. Start, which runs once the fields are set,
 * records the screen size and width ratio, numbers each banner and icon by its array index, gives
 * each one a debug record and sets it up. i-mobile is then prepared one slot at a time, with all
 * banners before any icon. ImPreparaNext starts the current slot, and ImPreparaMng is called back
 * when that slot is done: it marks the slot prepared and moves on.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public static AdsManager	instance;

	public	bool						bAdsDebug;
	public	GameObject					goAdfuri;				//Adfurikunのオブジェクト
	public	string						ImPublisherId;
	public	string						ImMediaId;

	/// <summary>
	/// Empty by default, so Start's loops and the i-mobile chain do nothing if no slots are
	/// assigned.
	/// </summary>
	public	AdsManagerBanner[]			CArr_AdsManagerBanner	=	new AdsManagerBanner[0];
	public	AdsManagerIcon[]			CArr_AdsManagerIcon		=	new AdsManagerIcon[0];

	public	AdsDataClass.AdsDeviceInfo	C_AdsDeviceInfo			=	new AdsDataClass.AdsDeviceInfo();
	public	AdsDataClass.AdsDebug[]		CArr_AdsDebugBanner;
	public	AdsDataClass.AdsDebug[]		CArr_AdsDebugIcon;

	/// <summary>
	/// Counts the slots already prepared. The chain is done once both counters reach their array
	/// lengths.
	/// </summary>
	int	iImNumBanner;		//iモバイル準備中の枠
	int	iImNumIcon;

	private void	Awake()
	{
		instance	=	this;
	//「Hierarchy」から消えないように
		DontDestroyOnLoad( this.gameObject);
	}

	void	Start()
	{
	//端末情報(幅320基準)
		C_AdsDeviceInfo.iWDensity	=	Screen.width;
		C_AdsDeviceInfo.iHDensity	=	Screen.height;
		C_AdsDeviceInfo.fRatioCalc	=	C_AdsDeviceInfo.iWDensity / 320f;

	//バナー
		CArr_AdsDebugBanner	=	new AdsDataClass.AdsDebug[CArr_AdsManagerBanner.Length];
		for( int i = 0; i < CArr_AdsManagerBanner.Length; i++ ) {
			CArr_AdsDebugBanner[i]							=	new AdsDataClass.AdsDebug();
			CArr_AdsManagerBanner[i].C_AdsDataBanner.iNumber	=	i;
			CArr_AdsManagerBanner[i].AwakeBanner();
		}

	//アイコン
		CArr_AdsDebugIcon	=	new AdsDataClass.AdsDebug[CArr_AdsManagerIcon.Length];
		for( int i = 0; i < CArr_AdsManagerIcon.Length; i++ ) {
			CArr_AdsDebugIcon[i]							=	new AdsDataClass.AdsDebug();
			CArr_AdsManagerIcon[i].C_AdsDataIcon.iNumber	=	i;
			CArr_AdsManagerIcon[i].AwakeIcon();
		}

	//iモバイルは1枠ずつ準備
		ImPreparaNext();
	}

//iモバイルの準備が終わった枠から、次の枠へ
	public void	ImPreparaMng( string strType ) {

		// Any other string counts as an icon.
		if( strType == "Banner" ) {
			CArr_AdsManagerBanner[iImNumBanner].C_AdsDataBanner.bImPrepara	=	true;
			iImNumBanner++;
		}
		else {
			CArr_AdsManagerIcon[iImNumIcon].C_AdsDataIcon.bImPrepara		=	true;
			iImNumIcon++;
		}

		ImPreparaNext();
	}

	void	ImPreparaNext() {

		if( iImNumBanner < CArr_AdsManagerBanner.Length ) {
			CArr_AdsManagerBanner[iImNumBanner].ImPrepara();
		}
		else if( iImNumIcon < CArr_AdsManagerIcon.Length ) {
			CArr_AdsManagerIcon[iImNumIcon].ImPrepara();
		}
	}
}
