using UnityEngine;
using MyDefine;

/// <summary>
/// 表情・髪の変更クラス
/// </summary>
public class CharaFaceChange : MonoBehaviour {

	/// <summary>
	/// 表情オブジェクト(FaceType順)
	/// </summary>
	public GameObject[]																							goFace;

	/// <summary>
	/// 髪オブジェクト(HairType順)
	/// </summary>
	public GameObject[]																							goHair;


	/// <summary>
	/// インスタンス
	/// </summary>
	private static CharaFaceChange					myInstance;

	/// <summary>
	/// インスタンス参照用
	/// </summary>
	public static CharaFaceChange Instance {
		get {
			if( myInstance == null ) {
				myInstance = FindObjectOfType(typeof(CharaFaceChange)) as CharaFaceChange;
			}
			return myInstance;
		}
	}

	/// <summary>
	/// 表情と髪の切り替え
	/// </summary>
	public void SwitchFace( FaceType Face, HairType Hair ) {

		ShowOnly( goFace, (int)Face );
		ShowOnly( goHair, (int)Hair );
	}

	/// <summary>
	/// Index のオブジェクトだけ表示
	/// </summary>
	private void ShowOnly( GameObject[] goArray, int Index ) {

		for( int i = 0; i < goArray.Length; i++ ) {
			goArray[i].SetActive( i == Index );
		}
	}
}
