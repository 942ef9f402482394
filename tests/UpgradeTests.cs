/*
 * Checks Upgrade against Upgrade.json in the test's base directory. Load fills an Upgrade from
 * that JSON, then passes it levels in the layout ReadProgression reads: a count, then one int per
 * category. The assembly attribute turns off parallel runs for every test class, GameTests
 * included, whose tests share environment variables, Random and the game's statics.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class UpgradeTests
{
	public static Upgrade Load( params int[] _levels )
	{
		var upgrade = ScriptableObject.CreateInstance<Upgrade>();
		JsonUtility.FromJsonOverwrite( File.ReadAllText( Path.Combine( AppContext.BaseDirectory, "Upgrade.json" ) ), upgrade );
		var stream = new MemoryStream();
		var writer = new BinaryWriter( stream );
		writer.Write( _levels.Length );
		Array.ForEach( _levels, writer.Write );
		stream.Position = 0;
		upgrade.ReadProgression( new BinaryReader( stream ) );
		return upgrade;
	}

	[Fact]
	public void LevelsGiveTheirValuesAndTheNextLevelsCost()
	{
		// Levels follow Category order. MoreVomit at level 1 is worth 7 and costs 250 to raise,
		// Speed at 2 is at its top, and Kuato at 0 costs 100.
		Upgrade upgrade = Load( 0, 0, 0, 1, 0, 0, 2 );
		Assert.Equal( 1, upgrade.GetLevel( Upgrade.Category.MoreVomit ) );
		Assert.Equal( 7f, upgrade.GetValue( Upgrade.Category.MoreVomit ) );
		Assert.Equal( 250, upgrade.GetCost( Upgrade.Category.MoreVomit ) );
		Assert.Equal( 7f, upgrade.GetValue( Upgrade.Category.Speed ) );
		Assert.False( upgrade.IsMax( Upgrade.Category.MoreVomit ) );
		Assert.True( upgrade.IsMax( Upgrade.Category.Speed ) );
		Assert.Equal( 100, upgrade.GetCost( Upgrade.Category.Kuato ) );
	}

	[Fact]
	public void ProgressionIsWrittenAndReadBackInOrder()
	{
		var stream = new MemoryStream();
		Load( 2, 1, 0, 1, 2, 0, 1 ).WriteProgression( new BinaryWriter( stream ) );
		stream.Position = 0;
		var upgrade = Load();
		upgrade.ReadProgression( new BinaryReader( stream ) );
		Assert.Equal( new[] { 2, 1, 0, 1, 2, 0, 1 }, Array.ConvertAll( (Upgrade.Category[])Enum.GetValues( typeof( Upgrade.Category ) ), upgrade.GetLevel ) );
	}
}
