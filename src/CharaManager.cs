/*
 * Swaps the character's standing picture. ChangeCharaStand destroys the current prefab (in play
 * mode only), calls ResetObjectView, creates the prefab for the requested type as a child of this
 * transform, sets face and hair through CharaFaceChange, and records an animation name.
 * ChangeCharaStandinPlaying turns an index, or a random one, into a Nolmal type and hands it to
 * ChangeCharaStand. goCharaAnimation and Am are the state shared with StopAnimation and OnDestroy,
 * and in the editor OnValidate can preview a chosen type.
 */
using UnityEngine;
using MyDefine;
using MyLibrary;

/// <summary>
/// キャラクター管理クラス
/// </summary>
public class CharaManager : CharaDeclaration {

	/// <summary>
	/// Type that OnValidate passes to ChangeCharaStand while AnimeDebugFlg is on.
	/// </summary>
	[SerializeField]
	private EnumCharaType DebugCType;
	[SerializeField]
	private bool AnimeDebugFlg;

	/// <summary>
	/// Animation コンポネント
	/// </summary>
	private Animation																							Am;
	/// <summary>
	/// Prefab instance currently shown; null until ChangeCharaStand creates one and set back to
	/// null whenever it is destroyed here.
	/// </summary>
	private GameObject																							goCharaAnimation;


	/// <summary>
	/// AnimationName
	/// </summary>
	private string																								AnimationName = string.Empty;


	/// <summary>
	/// インスタンス
	/// </summary>
	private static CharaManager						myInstance;

	/// <summary>
	/// インスタンス参照用
	/// </summary>
	public static CharaManager Instance {
		get {
			// Searches the scene on first access and caches the result; if no CharaManager exists
			// this returns null, and Unity's overloaded == also makes a destroyed instance count
			// as null so the search runs again.
			if( myInstance == null ) {
				myInstance = FindObjectOfType(typeof(CharaManager)) as CharaManager;
			}
			return myInstance;
		}
	}

	/// <summary>
	/// OnValidate
	/// </summary>
	private void OnValidate( ) {

		// OnValidate runs in the editor when inspector values change; the isPlaying checks in
		// ChangeCharaStand then skip destroying the old object and fetching Am.
		if( AnimeDebugFlg == true ) {
			ChangeCharaStand( DebugCType );
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start( ) {

	}

	/// <summary>
	/// OnDestroy
	/// </summary>
	void OnDestroy( ) {

		// Removes the spawned prefab together with this manager so it does not outlive it in the
		// scene.
		if( null != goCharaAnimation ) {
			GameObject.Destroy( goCharaAnimation );
			goCharaAnimation = null;
		}
	}

	/// <summary>
	/// StopAnimation
	/// </summary>
	public void StopAnimation( ) {

		// Am stays null until ChangeCharaStand has run in play mode.
		if( null != Am ) {
			Am.Stop();
		}
	}

	/// <summary>
	/// * 立ち絵の変更
	/// </summary>
	/// <param name="Index">Index</param>
	public void ChangeCharaStandinPlaying( int Index = 0 ) {

		int iMax = 4;
		int tempInt;

		if( Index == 0 ) {
			// Random.Range with int arguments excludes the upper bound, so Range(1, 5) yields 1 to
			// 4; Nolmal_5 is reached only by passing Index 5 explicitly.
			tempInt = Random.Range( 1, iMax + 1);
		} else {
			tempInt = Index;
		}

		switch( tempInt ) {
		case 1:
			ChangeCharaStand( EnumCharaType.Nolmal_1 );
			break;
		case 2:
			ChangeCharaStand( EnumCharaType.Nolmal_2 );
			break;
		case 3:
			ChangeCharaStand( EnumCharaType.Nolmal_3 );
			break;
		case 4:
			ChangeCharaStand( EnumCharaType.Nolmal_4 );
			break;
		case 5:
			ChangeCharaStand( EnumCharaType.Nolmal_5 );
			break;
		// Indices outside 1 to 5 change nothing.
		default:
			break;
		}
	}


	/// <summary>
	/// キャラクターの変更
	/// </summary>
	public void ChangeCharaStand( EnumCharaType CharaType ) {

		// Stops the animation before destroying its object; outside play mode the old object is
		// left in place.
		if( Application.isPlaying == true &&
		    null != goCharaAnimation ) {
			Am.Stop();
			GameObject.Destroy( goCharaAnimation );
			goCharaAnimation = null;
		}

		// Runs after the old picture is removed and before the new one is created.
		ResetObjectView();

		switch( CharaType ) {
		case EnumCharaType.Type_A:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_TypeA", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Normal, HairType.RightPull );

			AnimationName = "Chara@TyepA";
			break;

		case EnumCharaType.Type_B:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_TypeB", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Normal, HairType.LeftPull );

			AnimationName = "Chara@TyepB";
			break;

		case EnumCharaType.Type_C:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_TypeC", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.ShyBeat, HairType.Normal );

			AnimationName = "Chara@TyepC";
			break;

		case EnumCharaType.Type_D:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_TypeD", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.EyesClosed, HairType.RightPull );

			AnimationName = "Chara@TyepD";
			break;

		case EnumCharaType.Type_E:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_TypeE", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Happy, HairType.LeftPull );

			AnimationName = "Chara@TyepE";
			break;

		case EnumCharaType.Type_F:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_TypeF", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Angry, HairType.Angry );

			AnimationName = "Chara@TyepF";
			break;

		case EnumCharaType.TopScene:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_TopScene", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Normal, HairType.Normal );

			// TopScene loads its own prefab but records the Nolmal_1 animation name.
			AnimationName = "Chara@Nolmal_1";
			break;

		case EnumCharaType.Nolmal_1:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_Nolmal_1", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Normal, HairType.Normal );

			AnimationName = "Chara@Nolmal_1";
			break;

		case EnumCharaType.Nolmal_2:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_Nolmal_2", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Normal, HairType.Flutter );

			AnimationName = "Chara@Nolmal_2";
			break;

		case EnumCharaType.Nolmal_3:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_Nolmal_3", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Normal, HairType.RightPull );

			AnimationName = "Chara@Nolmal_3";
			break;

		case EnumCharaType.Nolmal_4:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_Nolmal_4", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Angry, HairType.Eyecover );

			AnimationName = "Chara@Nolmal_4";
			break;

		case EnumCharaType.Nolmal_5:
			//キャラ立ち絵生成
			goCharaAnimation = MyMethod._ObjectInstanceStartRetrun( "Chara/MainAnimation_Nolmal_5", transform );
			//変更
			CharaFaceChange.Instance.SwitchFace( FaceType.Normal, HairType.Angry );

			AnimationName = "Chara@Nolmal_5";
			break;

		default:
			break;
		}


		// Takes Am from the new prefab so StopAnimation acts on the current picture, then asks
		// Unity to free assets no longer referenced now that the old prefab is gone.
		if( Application.isPlaying == true ) {
			//本体にセット
			Am = goCharaAnimation.GetComponent<Animation>();

			Resources.UnloadUnusedAssets();
		}
	}
}
