/*
 * Checks GameStatics lookups from server keys, the Validation rules used by forms and the
 * conversion of GMT text to the local time of TimeZoneData. Each test resets the engine loop
 * first. The time test changes the shared offset and puts it back before asserting.
 */
using System;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StaticsTests
{
    [Fact]
    public void TournamentStatusesParseFromServerKeysInCourseOrder()
    {
        EngineLoop.Reset();
        Assert.Equal(GameStatics.TournamentStatus.Registering, GameStatics.GetTournamentStatus("Registering"));
        Assert.Equal(GameStatics.TournamentStatus.RegistrationOver, GameStatics.GetTournamentStatus("registration_over"));
        // The plural key "registrations_full" maps to RegistrationFull, and an unknown key such as
        // "all" maps to Undefined.
        Assert.Equal(GameStatics.TournamentStatus.RegistrationFull, GameStatics.GetTournamentStatus("registrations_full"));
        Assert.Equal(GameStatics.TournamentStatus.Cancelled, GameStatics.GetTournamentStatus("Cancelled"));
        Assert.Equal(GameStatics.TournamentStatus.Undefined, GameStatics.GetTournamentStatus("all"));
        // The enum follows the course of a tournament, so live sorts before Ended and ended is at
        // or after it, which lets status checks use < and >=.
        Assert.True(GameStatics.GetTournamentStatus("live") < GameStatics.TournamentStatus.Ended);
        Assert.True(GameStatics.GetTournamentStatus("ended") >= GameStatics.TournamentStatus.Ended);
    }

    [Fact]
    public void MoneyAndGameTypesCompareByMeaning()
    {
        EngineLoop.Reset();
        // Money types match by meaning: cash with real_money and chip with virtual_money, while an
        // unknown type such as gold matches neither.
        Assert.True(GameStatics.CompareMoneyTypes("cash", "real_money"));
        Assert.True(GameStatics.CompareMoneyTypes("chip", "virtual_money"));
        Assert.False(GameStatics.CompareMoneyTypes("chip", "real_money"));
        Assert.False(GameStatics.CompareMoneyTypes("gold", "real_money"));
        // Game type names match across spellings: TEXAS_HOLDEM matches texas, and SEVEN_CARD_STUD
        // parses to SevenStud.
        Assert.True(GameStatics.CompareGameTypes("TEXAS_HOLDEM", "texas"));
        Assert.False(GameStatics.CompareGameTypes("7_STUD", "badugi"));
        Assert.Equal(GameStatics.GameType.SevenStud, GameStatics.GetGameType("SEVEN_CARD_STUD"));
        // Usernames compare after trimming and ignoring case.
        Assert.True(GameStatics.CompareUsernames("Bob ", "bob"));
    }

    [Fact]
    public void ValidationRulesOfTheForms()
    {
        EngineLoop.Reset();
        Assert.True(Validation.IsEmail("a.b@mail.example"));
        // An email needs a dot in its domain and no spaces.
        Assert.False(Validation.IsEmail("a.b@mail"));
        Assert.False(Validation.IsEmail("a b@mail.example"));
        // Lengths from 6 to 15 inclusive pass, so 5 and 16 characters fail.
        Assert.True(Validation.HasLengthBetween("123456", 6, 15));
        Assert.False(Validation.HasLengthBetween("12345", 6, 15));
        Assert.False(Validation.HasLengthBetween("1234567890123456", 6, 15));
        Assert.True(Validation.HasEmptyChars("pass word"));
        // Whitespace-only text counts as empty.
        Assert.True(Validation.IsNullOrEmpty("  "));
    }

    [Fact]
    public void GmtTextIsShownInTheTimeZoneOfTimeZoneData()
    {
        EngineLoop.Reset();
        TimeSpan old = TimeZoneData.currentTimeZoneOffset.Value;
        TimeZoneData.currentTimeZoneOffset.Value = TimeSpan.FromHours(9);
        string s = "2024-03-01 20:30:00";
        DateTime local = DateTimeExt.ParseGMTToLocal(ref s);
        // The offset is put back right after the conversion, before any assert can throw.
        TimeZoneData.currentTimeZoneOffset.Value = old;
        // 20:30 GMT plus nine hours is 05:30 on the next day, and the ref string is rewritten to
        // that local time in the same format.
        Assert.Equal(new DateTime(2024, 3, 2, 5, 30, 0), local);
        Assert.Equal("2024-03-02 05:30:00", s);
    }
}
