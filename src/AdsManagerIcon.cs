/*
 * Sets up and rotates icon ads from two networks, Nend and imobile, for one ad slot whose settings
 * and runtime state all live in C_AdsDataIcon. AwakeIcon clamps the icon size and count, scales
 * them by the device density ratio from AdsManager.instance, and either prepares Nend through
 * NendPrepara or switches it off. ImPrepara registers an imobile icon, shows it hidden and reports
 * back through AdsManager.ImPreparaMng; it reads the spot ID and clamped size that AwakeIcon
 * writes, so AwakeIcon is meant to run first. Display runs through setDispersion, a weighted draw
 * between the networks that reschedules itself with Invoke every fSwitchTime seconds, while
 * setShowExec and setShow toggle visibility and setHide stops the loop and hides both.
 */
using UnityEngine;
using System;

/// <summary>
/// One component per icon slot; C_AdsDataIcon.iNumber picks this slot's entry in AdsManager's debug
/// array.
/// </summary>
public class AdsManagerIcon : MonoBehaviour
{
	/// <summary>
	/// Holds the freshly instantiated Nend prefab only until its component and object are copied
	/// into C_AdsDataIcon, then it is cleared.
	/// </summary>
	private GameObject goTmp;

	/// <summary>
	/// Shared settings and state read and written by every method here: IDs, size, count, margins,
	/// rates, display counters and the current and previous network.
	/// </summary>
	public AdsDataClass.AdsDataIcon C_AdsDataIcon= new AdsDataClass.AdsDataIcon();

	void Awake()
	{
		// Keeps the object alive across scene loads, so the Invoke loop and the ad references it
		// holds survive scene changes.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 初期化.
	/// 広告基本設定.
	/// </summary>
	public void AwakeIcon()
	{
		// 各種広告IDの設定.
		C_AdsDataIcon.ImSpotId = C_AdsDataIcon.ImSpotId_Android;
		// The Android IDs become the active values here; NendPrepara later writes both the Android
		// and iOS pairs to the Nend component.
		C_AdsDataIcon.NendApiKey = C_AdsDataIcon.NendApiKey_Android;
		C_AdsDataIcon.NendSpotId = C_AdsDataIcon.NendSpotId_Android;

		// 範囲外であれば規定値に修正する.
		if(C_AdsDataIcon.iIconSize < 47 || 57 < C_AdsDataIcon.iIconSize)
		{
			// アイコンサイズを規定値にする.
			C_AdsDataIcon.iIconSize = 50;
		}

		// 比率が1以外ならば調整する.
		if(AdsManager.instance.C_AdsDeviceInfo.fRatioCalc != 1f)
		{
			// ディスプレイ密度の比率（float）をかけてディスプレイ密度基準の値に変換する.
			C_AdsDataIcon.iIconSize = (int)(AdsManager.instance.C_AdsDeviceInfo.fRatioCalc * C_AdsDataIcon.iIconSize);

			// ディスプレイ密度の比率（float）をかけてディスプレイ密度基準の値を越えていたら超えないように調整する.
			if(57 < C_AdsDataIcon.iIconSize)
			{
				// Scaling can push the size past the upper bound but not the lower one, e.g. size
				// 50 at ratio 1.5 gives 75 and is capped to 57, while ratio 0.9 gives 45 and is
				// kept.
				C_AdsDataIcon.iIconSize = 57;
			}
		}

		// 範囲外であれば規定値に修正する.
		if(C_AdsDataIcon.iIconNum < 1 || 5 < C_AdsDataIcon.iIconNum)
		{
			// 広告表示数を規定値にする.
			C_AdsDataIcon.iIconNum = 1;
		}

		// Nend 用prefabがアタッチされており且つNendの出現率が1以上且つAPIキーとSpotIdが入力されている場合.
		if(C_AdsDataIcon.goNend != null && 0 < C_AdsDataIcon.iRateNend && C_AdsDataIcon.NendApiKey != null && C_AdsDataIcon.NendSpotId != 0)
		{
			// Nend用を準備する.
			NendPrepara();
		}
		else
		{
			// Nendの表示確率を0にして表示をしないようにする.
			C_AdsDataIcon.iRateNend = 0;

			// With bUseNend false, setShow ignores Nend, and a zero rate keeps setDispersion from
			// ever drawing it.
			C_AdsDataIcon.bUseNend = false;
		}
	}

	/// <summary>
	/// Nend用を準備する.
	/// </summary>
	void NendPrepara()
	{
		// Nend設定.
		C_AdsDataIcon.gcNend = C_AdsDataIcon.goNend.GetComponent<NendAdIcon>();

		// The settings below are written to the prefab's component before Instantiate, so the
		// clone made at the end of this method starts with them.
		if(C_AdsDataIcon.gcNend == null)
		{
			// Nendの表示確率を0にして表示をしないようにする.
			C_AdsDataIcon.iRateNend = 0;

			C_AdsDataIcon.bUseNend = false;
			// Returning here leaves Nend off exactly as the else branch in AwakeIcon does.
			return;
		}

		// AndroidでのAPIキー, SpotID設定を行う.
		C_AdsDataIcon.gcNend.account.android.apiKey = C_AdsDataIcon.NendApiKey_Android;
		C_AdsDataIcon.gcNend.account.android.spotID = C_AdsDataIcon.NendSpotId_Android;

		// iOSでのAPIキー, SpotID設定を行う.
		C_AdsDataIcon.gcNend.account.iOS.apiKey = C_AdsDataIcon.NendApiKey_iOS;
		C_AdsDataIcon.gcNend.account.iOS.spotID = C_AdsDataIcon.NendSpotId_iOS;

		// PORTRAIT、LANDSCAPE
		C_AdsDataIcon.gcNend.orientation = NendAd.Orientation.PORTRAIT;

		// ユーザー操作によるアドビューの生成と更新.
		C_AdsDataIcon.gcNend.automaticDisplay = false;

		// ログの出力
		C_AdsDataIcon.gcNend.outputLog = false;

		// Index 0 holds the vertical anchor and index 1 the horizontal anchor.
		C_AdsDataIcon.gcNend.gravity = new NendAd.Gravity[2];

		// 縦方向位置.
		if(C_AdsDataIcon.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM)
		{
			C_AdsDataIcon.gcNend.gravity[0] = 	NendAd.Gravity.BOTTOM;
		}
		else
		{
			C_AdsDataIcon.gcNend.gravity[0] = 	NendAd.Gravity.TOP;
		}

		// 横方向位置.
		if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.LEFT)
		{
			C_AdsDataIcon.gcNend.gravity[1] = 	NendAd.Gravity.LEFT;
		}
		else if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
		{
			C_AdsDataIcon.gcNend.gravity[1] = 	NendAd.Gravity.RIGHT;
		}
		else
		{
			C_AdsDataIcon.gcNend.gravity[1] = 	NendAd.Gravity.CENTER_HORIZONTAL;
		}


		// 表示数が4以上の場合.
		if(4 <= C_AdsDataIcon.iIconNum)
		{
			// With four or five icons the row is forced to the center; E_AdsPosW is overwritten in
			// the shared data, so the per-icon margin code below also takes the CENTER branch.
			C_AdsDataIcon.E_AdsPosW = AdsDataClass.enumAdsPosW.CENTER;
			C_AdsDataIcon.gcNend.gravity[1] = 	NendAd.Gravity.CENTER_HORIZONTAL;
			C_AdsDataIcon.iMarginLeft = 0;
			C_AdsDataIcon.iMarginRight = 0;
		}

		// マージン(Android用) .
		int iBottomTmp = C_AdsDataIcon.iMarginBottom;
		// The outer margins grow by a quarter of their scaled increase, e.g. bottom 20 at ratio
		// 1.5: (int)30 - 20 = 10, 10 / 4 = 2, giving 22; at ratio 0.8 the difference is -4 and the
		// margin drops to 19.
		int iTopTmp = C_AdsDataIcon.iMarginTop;

		// 比率が1以外ならば調整する.
		if(AdsManager.instance.C_AdsDeviceInfo.fRatioCalc != 1f)
		{
			// ボトムマージンが0以下であればスキップする.
			if(0 < iBottomTmp)
			{
				// ベースとなる値をディスプレイ密度比にかけて、そこからベースを引く.
				int iTmp = (int)(iBottomTmp * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc) - iBottomTmp;

				// ディスプレイ密度比にかけたベースよりも少し大きい値（ベースを生成）をベースに足す.
				iBottomTmp = iBottomTmp + (iTmp / 4);
			}

			// トップマージンが0以下であればスキップする.
			if(0 < iTopTmp)
			{
				// ベースとなる値をディスプレイ密度比にかけて、そこからベースを引く.
				int iTmp = (int)(iTopTmp * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc) - iTopTmp;

				// ディスプレイ密度比にかけたベースよりも少し大きい値（ベースを生成）をベースに足す.
				iTopTmp = iTopTmp + (iTmp / 4);
			}
		}

		// 受け取ったスクリプトの値をNendのMargin.の値に設定する.
		C_AdsDataIcon.gcNend.margin.bottom = iBottomTmp;
		// Only these adjusted copies go to Nend; C_AdsDataIcon.iMarginBottom and iMarginTop keep
		// their inspector values.
		C_AdsDataIcon.gcNend.margin.top = iTopTmp;

		// Margin left right の設定.
		C_AdsDataIcon.gcNend.margin.left = C_AdsDataIcon.iMarginLeft;
		// For left or right alignment the switch below replaces the margin on the anchored side
		// with a value chosen by icon count.
		C_AdsDataIcon.gcNend.margin.right = C_AdsDataIcon.iMarginRight;

		// Nendの現状の仕様がIconがポジション端いっぱいまで寄って描画するので
		// 広告表示幅を取得して、(広告表示幅 - 端から端まで表示した場合の最大Icon表示幅)を算出する.

		int x = 0;

		// 中央寄せの場合.
		if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.CENTER)
		{
			x = AdsManager.instance.C_AdsDeviceInfo.iWDensity - (C_AdsDataIcon.iIconSize * C_AdsDataIcon.iIconNum);
		}
		// 左右寄せの場合.
		else if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT ||  C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.LEFT)
		{
			// The outer margin on the anchored side depends on the icon count and is multiplied by
			// the ratio, e.g. three icons on the right at ratio 2 give margin.right 24.8; counts
			// outside 1 to 5 cannot reach here after AwakeIcon's clamp.
			switch(C_AdsDataIcon.iIconNum)
		    {
			case 1:
				if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
				{
					C_AdsDataIcon.gcNend.margin.right = 9 * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				else
				{
					C_AdsDataIcon.gcNend.margin.left = 9 * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				break;
			case 2:
				if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
				{
					C_AdsDataIcon.gcNend.margin.right = 12 * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				else
				{
					C_AdsDataIcon.gcNend.margin.left = 12 * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				break;
			case 3:
				if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
				{
					C_AdsDataIcon.gcNend.margin.right = 12.4f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				else
				{
					C_AdsDataIcon.gcNend.margin.left = 12.4f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				break;
			case 4:
				if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
				{
					C_AdsDataIcon.gcNend.margin.right = 23.7f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				else
				{
					C_AdsDataIcon.gcNend.margin.left = 23.7f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				break;
			case 5:
			   	 if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
				{
					C_AdsDataIcon.gcNend.margin.right = 10.7f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				else
				{
					C_AdsDataIcon.gcNend.margin.left = 10.7f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
				}
				break;
			}
		}

		//  Icon設定.
		C_AdsDataIcon.gcNend.icon = new NendAd.Icon[C_AdsDataIcon.iIconNum];



		// One NendAd.Icon is built per displayed icon, all of the same size and with titles and
		// spacing off.
		for (int i = 0; i < C_AdsDataIcon.gcNend.icon.Length; i++){
			// ロゴオブジェクトを設定.
			C_AdsDataIcon.gcNend.icon [i] = new NendAd.Icon ();

			// ロゴのサイズ.
			C_AdsDataIcon.gcNend.icon [i].size = C_AdsDataIcon.iIconSize;

			// スペースを表示するか
			C_AdsDataIcon.gcNend.icon [i].spaceEnabled=false;

			// タイトルを表示するか
			C_AdsDataIcon.gcNend.icon [i].titleVisible = false;

			// タイトルのテキスト色
			C_AdsDataIcon.gcNend.icon [i].titleColor = "#000000";

			// Icons get an empty gravity array, so placement comes from the component's gravity
			// and margins.
			C_AdsDataIcon.gcNend.icon [i].gravity = new NendAd.Gravity[0];
			// 上下のマージン
			C_AdsDataIcon.gcNend.icon [i].margin = new NendAd.Margin ();
			C_AdsDataIcon.gcNend.icon[i].margin.top = 0;
			C_AdsDataIcon.gcNend.icon[i].margin.bottom = 0;

			// When centered, every icon except the first gets a fixed left gap that depends on the
			// count; a single icon keeps default margins.
			if (C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.CENTER)
			{
				switch(C_AdsDataIcon.iIconNum)
				{
				case 2:
					if(i != 0)
					{
						C_AdsDataIcon.gcNend.icon [i].margin.left = 11;
					}
					break;

				case 3:
					if(i != 0)
					{
						C_AdsDataIcon.gcNend.icon [i].margin.left = 11;
					}
					break;

				case 4:
					if(i != 0)
					{
						C_AdsDataIcon.gcNend.icon [i].margin.left = 24;
					}
					break;

				case 5:
					if(i != 0)
					{
						C_AdsDataIcon.gcNend.icon [i].margin.left = 12;
					}
					break;

			    }
		    }


			else if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT || C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.LEFT)
			{
				// When anchored left or right, the gap goes on the inner side: right alignment
				// puts a right gap on every icon except the last, left alignment puts a left gap
				// on every icon except the first, e.g. three icons on the left at ratio 1 give
				// icons 1 and 2 a left margin of 14.1.
				if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
				{
					C_AdsDataIcon.gcNend.icon [i].margin.left = 0;
				}
				else
				{
					C_AdsDataIcon.gcNend.icon [i].margin.right = 0;
				}

				switch(C_AdsDataIcon.iIconNum)
				{
					// A single icon gets no gaps on either side.
					case 1:
						if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
						{
							C_AdsDataIcon.gcNend.icon [i].margin.right = 0;
						}
						else
						{
							C_AdsDataIcon.gcNend.icon [i].margin.left = 0;
						}
						break;
					case 2:
						if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
						{
							if(i != C_AdsDataIcon.gcNend.icon.Length - 1)
							{
								C_AdsDataIcon.gcNend.icon [i].margin.right = 12 * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
							}
						}
						else
						{
							if(i != 0)
							{
								C_AdsDataIcon.gcNend.icon [i].margin.left = 12 * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
							}
						}
						break;
					case 3:
						if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
						{
							if(i != C_AdsDataIcon.gcNend.icon.Length - 1)
							{
								C_AdsDataIcon.gcNend.icon [i].margin.right = 14.1f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
							}
						}
						else
						{
							if(i != 0)
							{
								C_AdsDataIcon.gcNend.icon [i].margin.left = 14.1f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
							}
						}
						break;
					case 4:
						if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
						{
							if(i != C_AdsDataIcon.gcNend.icon.Length - 1)
							{
								C_AdsDataIcon.gcNend.icon [i].margin.right = 24.5f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
							}
						}
						else
						{
							if(i != 0)
							{
								C_AdsDataIcon.gcNend.icon [i].margin.left = 24.5f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
							}
						}
						break;
					case 5:
						if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
						{
							if(i != C_AdsDataIcon.gcNend.icon.Length - 1)
							{
								C_AdsDataIcon.gcNend.icon [i].margin.right =  12.5f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
							}
						}
						else
						{
							if(i != 0)
							{
								C_AdsDataIcon.gcNend.icon [i].margin.left =  12.5f * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc;
							}
						}
						break;
				}
			}
		}

		// マージンの補間.
		if(0 < C_AdsDataIcon.gcNend.margin.bottom && 1 < AdsManager.instance.C_AdsDeviceInfo.fRatioCalc)
		{
			// Only one of bottom or top is adjusted, bottom first, and only on displays with a
			// ratio above 1, e.g. bottom 22 at ratio 1.5 with iAddMarginTop 4 becomes 37.
			C_AdsDataIcon.gcNend.margin.bottom = C_AdsDataIcon.gcNend.margin.bottom * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop;
		}
		else if(0 < C_AdsDataIcon.gcNend.margin.top && 1 < AdsManager.instance.C_AdsDeviceInfo.fRatioCalc)
		{
			C_AdsDataIcon.gcNend.margin.top = C_AdsDataIcon.gcNend.margin.top * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop;
		}

		// Nend用prefabのInstantiate.
		goTmp = Instantiate(C_AdsDataIcon.goNend) as GameObject;
		// gcNend and goNend are switched to the clone so that Show and Hide act on the live
		// instance rather than the prefab.
		C_AdsDataIcon.gcNend = goTmp.GetComponent<NendAdIcon>();
		C_AdsDataIcon.goNend = goTmp;
		goTmp = null;

		// Set only after a successful setup; setShow and setDispersion depend on this flag.
		C_AdsDataIcon.bUseNend = true;
	}



	// imobile Icon
	public void ImPrepara()
	{
		// imobile 使用確率が1未満である場合は処理しない.
		if(C_AdsDataIcon.ImSpotId == null || C_AdsDataIcon.ImSpotId == "" || C_AdsDataIcon.iRateIm <= 0)
		{
			// The manager is notified on this early exit as well as on the normal path, so it
			// hears back however preparation ends.
			C_AdsDataIcon.bUseIm = false;
			C_AdsDataIcon.iRateIm = 0;
			AdsManager.instance.ImPreparaMng("Icon");
			return ;
		}
		C_AdsDataIcon.bUseIm = true;

		// バナーオプションの作成.
		C_AdsDataIcon.IMobileIconParams.iconSize = C_AdsDataIcon.iIconSize;
		// iIconSize and iIconNum carry the values AwakeIcon clamped and scaled.
		C_AdsDataIcon.IMobileIconParams.iconNumber = C_AdsDataIcon.iIconNum;
		C_AdsDataIcon.IMobileIconParams.iconTitleEnable = false;


		// 表示位置設定.
		IMobileSdkAdsUnityPlugin.AdValignPosition adValignTmp =	IMobileSdkAdsUnityPlugin.AdValignPosition.TOP;	// バナー表示の縦位置.
		// Defaults of top and center, used unless the position settings below say otherwise.
		IMobileSdkAdsUnityPlugin.AdAlignPosition adAlignTmp =	IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER;	// バナー表示の横位置.

		// バナー表示の縦位置.
		if(C_AdsDataIcon.E_AdsPosH == AdsDataClass.enumAdsPosH.BOTTOM)
		{
			adValignTmp = 	IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM;	// Inspectorにて設定が可能な場合は対応不要。
		}
		else
		{
			adValignTmp = 	IMobileSdkAdsUnityPlugin.AdValignPosition.TOP;	// Inspectorにて設定が可能な場合は対応不要。
		}

		// バナー表示の横位置.
		if(C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.LEFT)
		{
			adAlignTmp = 	IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT;	// Inspectorにて設定が可能な場合は対応不要。
		}
		else if (C_AdsDataIcon.E_AdsPosW == AdsDataClass.enumAdsPosW.RIGHT)
		{
			adAlignTmp = 	IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT;	// Inspectorにて設定が可能な場合は対応不要。
		}
		else
		{
			adAlignTmp = 	IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER;	// Inspectorにて設定が可能な場合は対応不要。
		}

		// マージンは受け取ったスクリプトの値.
		int iBottomTmp = C_AdsDataIcon.iMarginBottom;
		int iTopTmp = C_AdsDataIcon.iMarginTop;
		// Local copies are scaled below, leaving the stored margins unchanged.
		int iLeftTmp = C_AdsDataIcon.iMarginLeft;
		int iRightTmp = C_AdsDataIcon.iMarginRight;

		// 表示数が4以上の場合.
		if(4 <= C_AdsDataIcon.IMobileIconParams.iconNumber)
		{
			// Same rule as Nend: four or more icons are centered and lose their side margins.
			adAlignTmp = 	IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER;	// Inspectorにて設定が可能な場合は対応不要。
			iLeftTmp = 0;
			iRightTmp = 0;
		}


		// 比率が1以外ならば調整する.
		if(AdsManager.instance.C_AdsDeviceInfo.fRatioCalc != 1f)
		{
			// 縦位置が0.0f以上である場合.
			if(IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM == adValignTmp && 0 < iBottomTmp)
			{
				// ベースとなる値をディスプレイ密度比にかけて、そこからベースを引く.
				int iTmp = (int)(iBottomTmp * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc - iBottomTmp);

				// ディスプレイ密度比にかけたベースよりも少し大きい値（ベースを生成）をベースに足す.
				iBottomTmp = iBottomTmp + (iTmp / 4);
			}
			// 縦位置が0.0f以上である場合.
			if(IMobileSdkAdsUnityPlugin.AdValignPosition.TOP == adValignTmp && 0 < iTopTmp)
			{
				// ベースとなる値をディスプレイ密度比にかけて、そこからベースを引く.
				int iTmp = (int)(iTopTmp * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc - iTopTmp);

				// ディスプレイ密度比にかけたベースよりも少し大きい値（ベースを生成）をベースに足す.
				iTopTmp = iTopTmp + (iTmp / 4);
			}

			// 横位置が0.0f以上である場合.
			if(IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT != adAlignTmp && 0 < iLeftTmp)
			{
				// ベースとなる値をディスプレイ密度比にかけて、そこからベースを引く.
				// ベースに足す値がマイナスの場合は0に補完.
				int iTmp = (int)(iLeftTmp * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc - iLeftTmp);
				// Left and right increases are clamped at zero so those margins never shrink on
				// low ratios, e.g. left 10 at ratio 0.8 gives -2, clamped to 0, so it stays 10;
				// top and bottom have no such clamp.
				if(iTmp < 0)
				{
					iTmp = 0;
				}

				// ディスプレイ密度比にかけたベースよりも少し大きい値（ベースを生成）をベースに足す.
				iLeftTmp = iLeftTmp + (iTmp / 4);
			}

			// 横位置が0.0f以上である場合.
			if(IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT != adAlignTmp && 0 < iRightTmp)
			{
				// ベースとなる値をディスプレイ密度比にかけて、そこからベースを引く.
				// ベースに足す値がマイナスの場合は0に補完.
				int iTmp = (int)(iRightTmp * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc - iRightTmp);
				if(iTmp < 0)
				{
					iTmp = 0;
				}

				// ディスプレイ密度比にかけたベースよりも少し大きい値（ベースを生成）をベースに足す.
				iRightTmp = iRightTmp + (iTmp / 4);
			}

		}

		// マージンがある場合は被らないように独自で調整する.

		int iPlacyY = 0;
		int iPlacyX = 0;

		// When true, the icon is shown at computed pixel coordinates instead of by alignment enum.
		bool bBanTmp = false;

		// Any positive margin on an anchored side switches to explicit coordinates, because
		// showing by alignment alone cannot express a margin.
		if(adValignTmp == IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM && 0 < iBottomTmp || 
		   adValignTmp == IMobileSdkAdsUnityPlugin.AdValignPosition.TOP && 0 < iTopTmp ||
		   adAlignTmp == IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT && 0 < iLeftTmp ||
		   adAlignTmp == IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT && 0 < iRightTmp)
		{
			bBanTmp = true;


			switch(adValignTmp)
			{
			// Y is the screen height less (margin + size) times the ratio, plus iAddMarginTop,
			// e.g. height 640, margin 10, size 50, ratio 1, extra 0 gives 580; a non-positive size
			// falls back to 50.
			case IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM:
				if(0 < C_AdsDataIcon.iIconSize)
				{
					// 端末の縦幅からマージンとサイズを比率をかけて引き、縦の表示位置を求める.
					iPlacyY = (int)(AdsManager.instance.C_AdsDeviceInfo.iHDensity - (iBottomTmp + C_AdsDataIcon.iIconSize) * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc);

					// 補正の補正.（縦）.
					iPlacyY = iPlacyY + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop;
				}
				else
				{
					// 端末の縦幅からマージンとサイズを比率をかけて引き、縦の表示位置を求める.
					iPlacyY = (int)(AdsManager.instance.C_AdsDeviceInfo.iHDensity - (iBottomTmp + 50) * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc);

					// 補正の補正.（縦）.
					iPlacyY = iPlacyY + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop;
				}
				break;
			case IMobileSdkAdsUnityPlugin.AdValignPosition.TOP:
				// For a top anchor, Y is the margin plus iAddMarginTop, scaled by the ratio; it is
				// zero when there is no top margin.
				if(0 < iTopTmp)
				{
					// ディスプレイ密度比により変動する情報に対し算出比率を加算する.
					iPlacyY = (int)((iTopTmp + AdsManager.instance.C_AdsDeviceInfo.iAddMarginTop) * AdsManager.instance.C_AdsDeviceInfo.fRatioCalc);
				}
				else
				{
					iPlacyY = 0;
				}
				break;
			}


			// X is computed only for left or right alignment; a centered row keeps X at 0.
			if(adAlignTmp == IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT || adAlignTmp == IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT)
			{
				switch(adAlignTmp)
				{
				case IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT:
					iPlacyX = iLeftTmp;
					break;
				case IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT:
					if(0 < C_AdsDataIcon.iIconSize)
					{
						if(1 < C_AdsDataIcon.IMobileIconParams.iconNumber)
						{
							// Right alignment subtracts the right margin, the icon widths and 18
							// per icon from the screen width, e.g. width 360, margin 10, size 50,
							// three icons: 360 - (10 + 150 + 54) = 146; a non-positive size falls
							// back to 57.
							iPlacyX = AdsManager.instance.C_AdsDeviceInfo.iWDensity - (iRightTmp + C_AdsDataIcon.iIconSize * C_AdsDataIcon.IMobileIconParams.iconNumber + C_AdsDataIcon.IMobileIconParams.iconNumber * 18);
						}
						else
						{
							iPlacyX = AdsManager.instance.C_AdsDeviceInfo.iWDensity - (iRightTmp + C_AdsDataIcon.iIconSize * C_AdsDataIcon.IMobileIconParams.iconNumber + 18);
						}
					}
					else
					{
						if(1 < C_AdsDataIcon.IMobileIconParams.iconNumber)
						{
							iPlacyX = AdsManager.instance.C_AdsDeviceInfo.iWDensity - (iRightTmp + 57 * C_AdsDataIcon.IMobileIconParams.iconNumber + C_AdsDataIcon.IMobileIconParams.iconNumber * 18);
						}
						else
						{
							iPlacyX = AdsManager.instance.C_AdsDeviceInfo.iWDensity - (iRightTmp + 57 * C_AdsDataIcon.IMobileIconParams.iconNumber + 18);
						}
					}
					break;
				}
			}

		}

		// 広告の登録・表示.
		IMobileSdkAdsUnityPlugin.registerInline(AdsManager.instance.ImPublisherId, AdsManager.instance.ImMediaId ,C_AdsDataIcon.ImSpotId);

		// plugin初期化.
		IMobileSdkAdsUnityPlugin.start(C_AdsDataIcon.ImSpotId);

		// Icon の表示設定（Inspectorにて値を入力して呼び出す）は隙間が出来てしまったため自己で計算して呼び出す.

		if(bBanTmp)
		{

			// show returns the control ID used later by setVisibility; it is stored in the shared
			// data.
			C_AdsDataIcon.iImCtrlId = IMobileSdkAdsUnityPlugin.show(C_AdsDataIcon.ImSpotId, IMobileSdkAdsUnityPlugin.AdType.Icon, iPlacyX, iPlacyY, C_AdsDataIcon.IMobileIconParams);

		}
		else
		{
			C_AdsDataIcon.iImCtrlId = IMobileSdkAdsUnityPlugin.show(C_AdsDataIcon.ImSpotId, IMobileSdkAdsUnityPlugin.AdType.Icon, adAlignTmp, adValignTmp, C_AdsDataIcon.IMobileIconParams);

		}

		// The parameters are cleared once they have been passed to show.
		C_AdsDataIcon.IMobileIconParams = null;

		// 透過させておく.
		if(C_AdsDataIcon.iImCtrlId != 0)
		{
			// The icon starts hidden so that it only appears when the rotation picks imobile; an
			// ID of 0 is not passed to setVisibility.
			IMobileSdkAdsUnityPlugin.setVisibility(C_AdsDataIcon.iImCtrlId, false);
		}

		// デバッグ.
		if(AdsManager.instance.bAdsDebug)
		{
			// Debug output records the control ID for this slot.
			AdsManager.instance.CArr_AdsDebugIcon[C_AdsDataIcon.iNumber].strImIdData = "iImCtrlId =>  " + C_AdsDataIcon.iImCtrlId + "\n";
		}

		// Tells the manager that this slot's imobile setup has finished.
		AdsManager.instance.ImPreparaMng("Icon");

	}


	/// <summary>
	/// Set visibility of this object.
	/// </summary>
	/// <param name="strAdn">Adn 'Nend' or 'imobile' </param>
	/// <param name="bShow">If set to <c>true</c> show object.</param>
	public void setShow(string strAdn, bool bShow)
	{
		// デバッグ.
		if(AdsManager.instance.bAdsDebug)
		{
			// Debug output records the last visibility request.
			AdsManager.instance.CArr_AdsDebugIcon[C_AdsDataIcon.iNumber].strEtc = "setShow " + strAdn + " " + bShow + "\n";
		}

		// Names other than "Nend" and "imobile", such as "Error" or null, match no case and change
		// nothing.
		switch(strAdn)
		{
		case "Nend":
			// Nendが使用可能の場合.
			if(C_AdsDataIcon.bUseNend)
			{
				// 表示非表示の切り替え処理.
				if(bShow)
				{
					C_AdsDataIcon.gcNend.Show();
				}
				else
				{
					C_AdsDataIcon.gcNend.Hide();
				}
			}
			break;

		case "imobile":
			// IMobile が使用可能の場合.
			if(C_AdsDataIcon.bUseIm)
			{
				// 表示制御用 IMobileID算出済の場合.
				if(C_AdsDataIcon.bImPrepara)
				{
					// Once bImPrepara is set, visibility is toggled directly through the stored
					// control ID; before that, a hide request does nothing.
					IMobileSdkAdsUnityPlugin.setVisibility(C_AdsDataIcon.iImCtrlId, bShow);
				}
				else
				{
					// 表示設定の場合はNend同様の抽選を行う.
					if(bShow)
					{
						// Drawn again on the next frame, so a draw that only imobile can win does not recurse.
						Invoke("setDispersion", 0.0f);
					}
				}

			}
			break;
		}
	}

	public void setHide()
	{
		// The pending draw is cancelled first, so a scheduled setDispersion cannot show an ad
		// again after hiding.
		CancelInvoke("setDispersion");

		if(C_AdsDataIcon.bUseNend)
		{
			setShow("Nend", false);
		}
		if(C_AdsDataIcon.bUseIm)
		{
			setShow("imobile", false);
		}


		// Clearing both names makes the next setShowExec skip its hide step, since there is no
		// previous network.
		C_AdsDataIcon.strNowAdn = null;
		C_AdsDataIcon.strPrevAdn = null;

		// デバッグ.
		if(AdsManager.instance.bAdsDebug)
		{
			AdsManager.instance.CArr_AdsDebugIcon[C_AdsDataIcon.iNumber].strNowAdn = "Now Adn => Hide" + "\n";
		}
	}




	/// <summary>
	/// 抽選して確立に応じてNendとimobileそれぞれの表示非表示を切り替える.
	/// </summary>
	public void setDispersion()
	{
		// Invoke的に再度呼ばれた場合に二重に呼ばれない様.
		CancelInvoke("setDispersion");

		// もし、残り抽選回数が0以下であれば（プログラム外から無理に強制したなどの場合に起こる）.
		// 抽選回数を0にする.
		int iTmpTotal = C_AdsDataIcon.iRateNend + C_AdsDataIcon.iRateIm - (C_AdsDataIcon.iDispNumNend + C_AdsDataIcon.iDispNumIm) ;
		// The remaining draws are the rates minus what has already been shown; when they run out,
		// the counters reset, so over a cycle each network is drawn exactly its rate in times,
		// e.g. rates 3 and 1 give three Nend and one imobile per four draws in random order.
		if(iTmpTotal <= 0)
		{
			C_AdsDataIcon.iDispNumNend = 0;
			C_AdsDataIcon.iDispNumIm = 0;
			iTmpTotal = C_AdsDataIcon.iRateNend + C_AdsDataIcon.iRateIm;
		}

		// ひとつ前に表示していた広告の記録.
		C_AdsDataIcon.strPrevAdn = C_AdsDataIcon.strNowAdn;

		// Nendの確率：出現可能回数が0であるか否かに係らずランダム.
		int iRandom = UnityEngine.Random.Range(1,iTmpTotal +1);
		// Numbers up to Nend's remaining count pick Nend, and the rest up to the total pick
		// imobile, e.g. remaining 2 and 1 with a draw of 3 picks imobile.
		if(iRandom <= C_AdsDataIcon.iRateNend - C_AdsDataIcon.iDispNumNend)
		{
			// 今回表示する広告の記録.
			C_AdsDataIcon.strNowAdn = "Nend";

			// 表示回数の加算.
			C_AdsDataIcon.iDispNumNend ++;
		}
		// imobileの確率：出現可能回数が0であるか否かに係らずランダム.
		else if(iRandom <= iTmpTotal)
		{
			// 今回表示する広告の記録.
			C_AdsDataIcon.strNowAdn = "imobile";

			// 表示回数の加算.
			C_AdsDataIcon.iDispNumIm ++;
		}
		else
		{
			C_AdsDataIcon.strNowAdn = "Error";
		}

		// 表示関数を呼ぶ.
		// 前回表示した広告に登録されている場合は表示関数を呼ばないが.
		// 念のため（表示を担当しているほうの関数が被っても問題ないように処理している為）、とりあえず呼んでおく.
		setShowExec();

		// 次呼ばれる設定の呼び出しをする.
		Invoke("setDispersion", C_AdsDataIcon.fSwitchTime);

	}



	/// <summary>
	/// Set visibility execution.
	/// </summary>
	public void setShowExec()
	{
		// 前回に表示されていた広告が設定されている場合のみ.
		// 今回表示の広告と前回表示されていた広告が同一の場合は処理しない.
		if(C_AdsDataIcon.strPrevAdn != null && C_AdsDataIcon.strNowAdn != C_AdsDataIcon.strPrevAdn)
		{
			// 前回に表示されていた広告を非表示にする.
			if(C_AdsDataIcon.bUseNend)
			{
				// When the network changes, both are hidden before the new one is shown, so only
				// one is visible.
				setShow("Nend", false);
			}
			if(C_AdsDataIcon.bUseIm)
			{
				setShow("imobile", false);
			}

		}

		// デバッグ.
		if(AdsManager.instance.bAdsDebug)
		{
			// Debug output records which network is now showing.
			AdsManager.instance.CArr_AdsDebugIcon[C_AdsDataIcon.iNumber].strNowAdn = "Now Adn => " + C_AdsDataIcon.strNowAdn + "\n";
		}

		// 今回表示の広告を表示にする.
		setShow(C_AdsDataIcon.strNowAdn, true);
	}

}
