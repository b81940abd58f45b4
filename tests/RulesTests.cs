// The rules the jobs rest on: time slips, their checks, the winner, the run data.
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Xunit;

public class RulesTests : Game
{
	[Fact]
	public void TimeSlipReadsWritesAndUpgradesVersion01Lanes()
	{
		// A race section of 5 fields, then two lanes of 10 fields each: name, number, vehicle
		// type, handicap, RT, then 60 to 1320 foot times. Right_660_Foot is the eighth field of
		// Bob's lane, 5.380.
		string raw = "TS-9,1,2,1,0|Ann,12,1,6.50,0.045,1.210,3.500,5.420,0.000,0.000|Bob,34,0,6.50,0.120,1.180,3.450,5.380,0.000,0.000";
		TSS_Time_Slip slip = new TSS_Time_Slip(raw);
		Assert.Equal("Ann", slip.GetTimeSlipField("Left_Racer_Name"));
		Assert.Equal("5.380", slip.GetTimeSlipField("Right_660_Foot"));
		Assert.Equal(raw, slip.ConvertToRawTimeSlip());

		// These lanes have only 9 fields and no vehicle type. The expected output inserts 0 after
		// the racer number in both lanes.
		TSS_Time_Slip old = new TSS_Time_Slip("TS-1,0,0,0,0|Ann,12,7.64,0.082,1.104,3.137,4.867,6.378,7.673|Bob,34,8.23,0.011,1.169,3.362,5.234,6.863,8.258");
		Assert.Equal("TS-1,0,0,0,0|Ann,12,0,7.64,0.082,1.104,3.137,4.867,6.378,7.673|Bob,34,0,8.23,0.011,1.169,3.362,5.234,6.863,8.258", old.ConvertToRawTimeSlip());
	}

	// the left lane always grows; the right lane's increments decide
	[Theory]
	[InlineData(TSS_GLB.RD660, "1.1,3.1,4.8,0,0", true)]
	[InlineData(TSS_GLB.RD660, "1.1,4.9,4.8,6.3,7.6", false)]
	[InlineData(TSS_GLB.RD1000, "1.1,3.1,4.8,6.3,0", true)]
	[InlineData(TSS_GLB.RD1000, "1.1,3.1,4.8,4.7,7.6", false)]
	[InlineData(TSS_GLB.RD1320, "1.1,3.1,4.8,6.3,7.6", true)]
	[InlineData(TSS_GLB.RD1320, "1.1,3.1,4.8,6.3,6.2", false)]
	public void ValidatorChecksTheIncrementsUpToTheRaceDistance(int distance, string rightIncrements, bool valid)
	{
		Start();
		// The distance toggle is set first, so the validator sees the race distance through the
		// Race_Distance object in the map.
		Get<TSS_Toggle_Field>("Race_Distance").SetFieldValue(distance);
		Dictionary<string, GameObject> fields = new Dictionary<string, GameObject> { ["Race_Distance"] = Find("Race_Distance") };
		string[] names = { "_60_Foot", "_330_Foot", "_660_Foot", "_1000_Foot", "_1320_Foot" };
		string[] left = "1.1,3.1,4.8,6.3,7.6".Split(','), right = rightIncrements.Split(',');
		for (int i = 0; i < names.Length; i++)
		{
			Get<TSS_Text_Field>("Left" + names[i]).SetFieldValue(left[i]);
			Get<TSS_Text_Field>("Right" + names[i]).SetFieldValue(right[i]);
			fields["Left" + names[i]] = Find("Left" + names[i]);
			fields["Right" + names[i]] = Find("Right" + names[i]);
		}
		Assert.Equal(valid, TSS_VALIDATOR.ValidateTimeSlip(fields));
	}

	// race type, then left and right dial-in, RT and ET
	[Theory]
	[InlineData(TSS_GLB.DYO, 7.64f, 8.23f, -0.02f, 0.011f, 7.673f, 8.258f, TSS_GLB.RIGHT_LANE)]
	[InlineData(TSS_GLB.DYO, 7.64f, 8.23f, 0.082f, -0.01f, 7.673f, 8.258f, TSS_GLB.LEFT_LANE)]
	[InlineData(TSS_GLB.DYO, 8.0f, 8.0f, -0.05f, -0.02f, 8.1f, 8.1f, TSS_GLB.RIGHT_LANE)]
	[InlineData(TSS_GLB.DYO, 8.0f, 7.5f, -0.05f, -0.02f, 8.1f, 7.6f, TSS_GLB.RIGHT_LANE)]
	[InlineData(TSS_GLB.DYO, 8.0f, 7.99f, -0.01f, -0.05f, 8.1f, 8.0f, TSS_GLB.LEFT_LANE)]
	[InlineData(TSS_GLB.DYO, 7.5f, 8.0f, -0.01f, -0.02f, 7.6f, 8.1f, TSS_GLB.LEFT_LANE)]
	[InlineData(TSS_GLB.DYO, 8.90f, 9.40f, 0.04f, 0.05f, 8.85f, 9.42f, TSS_GLB.RIGHT_LANE)]
	[InlineData(TSS_GLB.DYO, 8.90f, 9.40f, 0.04f, 0.05f, 8.85f, 9.38f, TSS_GLB.RIGHT_LANE)]
	[InlineData(TSS_GLB.DYO, 8.90f, 9.40f, 0.04f, 0.05f, 8.89f, 9.30f, TSS_GLB.LEFT_LANE)]
	[InlineData(TSS_GLB.INDEX, 8.90f, 9.40f, 0.04f, 0.05f, 8.85f, 9.42f, TSS_GLB.LEFT_LANE)]
	[InlineData(TSS_GLB.DYO, 7.64f, 8.23f, 0.082f, 0.011f, 7.673f, 8.258f, TSS_GLB.RIGHT_LANE)]
	public void WinnerIsDecidedByRedLightThenBreakOutThenPackage(int raceType, float leftDialIn, float rightDialIn, float leftRT, float rightRT, float leftET, float rightET, int winner)
	{
		// Only the race type separates rows 7 and 10: left broke out (8.85 < 8.90) and right did
		// not, giving RIGHT under DYO but LEFT under INDEX. In row 1, left's RT of -0.02 is a red
		// light, so right wins.
		TSS_GLB.raceType = raceType;
		Assert.Equal(winner, new TSS_Race_Control().DetermineTheWinner(leftDialIn, rightDialIn, leftRT, rightRT, leftET, rightET));
	}

	[Fact]
	public void MarginOfVictoryIsTheDifferenceOfThePackages()
	{
		// Each package is RT + ET - dial-in: left 0.082 + 7.673 - 7.64 = 0.115 and right 0.011 +
		// 8.258 - 8.23 = 0.039. Their difference is 0.076.
		Assert.Equal(0.076f, new TSS_Race_Control().CalculateMarginOfVictoryT(7.64f, 8.23f, 0.082f, 0.011f, 7.673f, 8.258f), 3);
	}

	// the distance reached a given time before the ET: the run data pass through each increment
	[Theory]
	[InlineData(TSS_GLB.RD1320, 1320)]
	[InlineData(TSS_GLB.RD660, 660)]
	public void RunDataPassThroughTheTimeSlipsPointsAndEndAtTheET(int raceDistance, int feet)
	{
		TSS_GLB.raceDistance = raceDistance;
		TSS_Race_Vehicle vehicle = new GameObject("car").AddComponent<TSS_Race_Vehicle>();
		float[] times = { 1.104f, 3.137f, 4.867f, 6.378f, 7.673f };
		vehicle.CalculateRunData(7.64f, 0.082f, times[0], times[1], times[2], times[3], times[4]);
		// At 1/8 mile the race ends at the 660 foot time, times[2].
		float et = raceDistance == TSS_GLB.RD660 ? times[2] : times[4];
		int[] distances = { 60, 330, 660, 1000, 1320 };
		for (int i = 0; i < distances.Length && distances[i] <= feet; i++)
			Assert.InRange(RuntimeServices.UnboxSingle(vehicle.CalcauteMarginOfVictoryD(et - times[i])), distances[i] - 2, distances[i]);
		Assert.Equal(feet, RuntimeServices.UnboxSingle(vehicle.CalcauteMarginOfVictoryD(0)));
	}
}
