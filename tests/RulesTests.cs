/*
 * These tests check two helpers directly, without running the game. StringMath does decimal
 * arithmetic and comparisons on digit strings, so values go beyond ulong. JsonHelper wraps arrays
 * in an object for JSON round trips.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void StringMathCarriesBorrowsAndComparesByValue()
    {
        Assert.Equal("1000", StringMath.Add("999", "1"));
        // Twenty nines plus one is larger than ulong.MaxValue, so the carry has to run across
        // every digit of the string.
        Assert.Equal("100000000000000000000", StringMath.Add("99999999999999999999", "1"));
        Assert.Equal("-2", StringMath.Sub("5", "7"));
        Assert.Equal("99", StringMath.Sub("100", "1"));
        Assert.Equal("370370367037037036703703703670", StringMath.Mult("123456789012345678901234567890", "3"));
        Assert.True(StringMath.isBigger("10", "9"));
        Assert.False(StringMath.isBigger("9", "10"));
        Assert.True(StringMath.isBiggerEqual("10", "10"));
        // Comparison goes by value, not by text. A leading zero does not make "099" bigger than
        // "100".
        Assert.False(StringMath.isBiggerEqual("099", "100"));
        Assert.Equal("0", StringMath.clearZeros("000"));
        Assert.Equal("120", StringMath.clearZeros("00120"));
        Assert.True(StringMath.isZero("000"));
    }

    [Fact]
    public void BuildingsRoundTripThroughJsonHelperWithSpritesAsReferences()
    {
        var building = new Buiding
        {
            Name = "小屋", Revenue = ulong.MaxValue, RevenueCoefficient = 2.5f,
            buidingUpgrades = new List<BuidingUpgrade> { new BuidingUpgrade { Sprite = new Sprite { name = "art" }, UpgradeLevel = 10 } },
            buidingDatas = new List<BuidingData> { new BuidingData { CurrentLevel = -1, Position = new Vector2(2, 3) } },
        };
        string json = JsonHelper.ToJson(new[] { building });
        Assert.StartsWith("{\"items\":[", json);
        // A Sprite is written as an instanceID reference, so its name "art" never appears in the
        // JSON.
        Assert.Contains("instanceID", json);
        Assert.DoesNotContain("art", json);
        Buiding back = JsonHelper.FromJson<Buiding>(json)[0];
        // ulong.MaxValue and the float coefficient must come back exactly after the round trip.
        Assert.Equal(("小屋", ulong.MaxValue, 2.5f, 10), (back.Name, back.Revenue, back.RevenueCoefficient, back.buidingUpgrades[0].UpgradeLevel));
        Assert.Equal(-1, back.buidingDatas[0].CurrentLevel);
        Assert.Equal(new Vector2(2, 3), back.buidingDatas[0].Position);
    }
}
