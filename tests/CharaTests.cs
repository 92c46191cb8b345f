/*
 * xUnit tests that build a fresh character scene for each test: a face component holding one
 * object per FaceType and HairType name, plus a CharaManager. The tests drive the manager, then
 * read its child objects as the spawned character views. They also check which face and hair
 * objects are active and whether a view's Animation is playing. Dispose destroys both root objects
 * after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using MyDefine;
using Xunit;

// Builds the character scene as the example does: CharaFaceChange with its face and hair objects,
// and the CharaManager.
public class CharaTests : IDisposable
{
	GameObject goFace = new GameObject( "CharaFace" );
	GameObject goManager = new GameObject( "CharaManager" );
	CharaFaceChange face;
	CharaManager manager;

	public CharaTests()
	{
		Application.isPlaying = true;
		face = goFace.AddComponent<CharaFaceChange>();
		// Each object is named after its enum member, so Shown can report the active expression by
		// name, such as "Angry".
		face.goFace = Enum.GetNames( typeof( FaceType ) ).Select( s => new GameObject( s ) ).ToArray();
		face.goHair = Enum.GetNames( typeof( HairType ) ).Select( s => new GameObject( s ) ).ToArray();
		manager = goManager.AddComponent<CharaManager>();
		Time.Play( 0 );
	}

	public void Dispose()
	{
		// Play mode is switched back on before teardown because the edit-mode test turns it off.
		Application.isPlaying = true;
		UnityEngine.Object.Destroy( goFace );
		UnityEngine.Object.Destroy( goManager );
	}

	/// <summary>
	/// Spawned views are parented under the manager, so Single() on this list asserts exactly one
	/// view exists.
	/// </summary>
	List<GameObject> Views()
	{
		List<GameObject> views = new List<GameObject>();
		foreach( Transform child in goManager.transform ) {
			views.Add( child.gameObject );
		}
		return views;
	}

	/// <summary>
	/// Joins the names of active objects with commas; with only "Angry" active it returns "Angry",
	/// and with none active it returns an empty string.
	/// </summary>
	static string Shown( GameObject[] goArray ) { return string.Join( ",", goArray.Where( go => go.activeSelf ).Select( go => go.name ) ); }

	// Sets the field and calls OnValidate, as the inspector does.
	void Inspect( string field, object value )
	{
		typeof( CharaManager ).GetField( field, BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( manager, value );
		typeof( CharaManager ).GetMethod( "OnValidate", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( manager, null );
	}

	[Fact]
	public void ChangeStopsAndDestroysThePreviousAndShowsTheTypesFaceAndHair()
	{
		CharaManager.Instance.ChangeCharaStand( EnumCharaType.Type_A );
		GameObject goPrev = Views().Single();
		CharaManager.Instance.ChangeCharaStand( EnumCharaType.Type_F );

		Assert.False( goPrev.GetComponent<Animation>().isPlaying );
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True( goPrev == null );
		Assert.Equal( "MainAnimation_TypeF(Clone)", Views().Single().name );
		Assert.Equal( ( "Angry", "Angry" ), ( Shown( face.goFace ), Shown( face.goHair ) ) );
	}

	[Fact]
	public void NormalPoseTakesTheIndexAndZeroDrawsOneToFour()
	{
		manager.ChangeCharaStandinPlaying( 5 );
		Assert.Equal( "MainAnimation_Nolmal_5(Clone)", Views().Single().name );

		HashSet<string> drawn = new HashSet<string>();
		// Sorted set comparison requires every pose 1 to 4 to appear across 200 draws, and nothing
		// else.
		for( int i = 0; i < 200; i++ ) {
			manager.ChangeCharaStandinPlaying( 0 );
			drawn.Add( Views().Single().name );
		}
		Assert.Equal( new[] { 1, 2, 3, 4 }.Select( n => "MainAnimation_Nolmal_" + n + "(Clone)" ), drawn.OrderBy( s => s ) );
	}

	[Fact]
	public void StopAnimationStopsTheCurrentCharacter()
	{
		// Called before any character exists, so it must not throw on an empty manager.
		manager.StopAnimation();
		manager.ChangeCharaStand( EnumCharaType.TopScene );
		manager.StopAnimation();

		Assert.False( Views().Single().GetComponent<Animation>().isPlaying );
	}

	[Fact]
	public void DebugPreviewShowsTheDebugTypeAndLeavesOneViewInEditMode()
	{
		// In edit mode without AnimeDebugFlg, changing DebugCType spawns no view.
		Application.isPlaying = false;
		Inspect( "DebugCType", EnumCharaType.Type_D );
		Assert.Empty( Views() );

		Inspect( "AnimeDebugFlg", true );
		Inspect( "DebugCType", EnumCharaType.Type_E );

		Assert.Equal( "MainAnimation_TypeE(Clone)", Views().Single().name );
		Assert.Equal( ( "Happy", "LeftPull" ), ( Shown( face.goFace ), Shown( face.goHair ) ) );
	}

	[Fact]
	public void InstanceFindsTheManagerAndItsDestroyRemovesTheView()
	{
		Assert.Same( manager, CharaManager.Instance );
		manager.ChangeCharaStand( EnumCharaType.Type_B );
		GameObject goView = Views().Single();

		// Only the component is destroyed, yet its view child must disappear too.
		UnityEngine.Object.Destroy( manager );

		Assert.True( goView == null );
		Assert.Empty( Views() );
	}
}
