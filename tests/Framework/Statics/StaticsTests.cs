using System;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StaticsTests
{
    [Fact]
    public void UserIdAndUsernameAreOneValueWithTheirObservables()
    {
        EngineLoop.Reset();
        int updates = 0;
        Action count = () => updates++;
        UserStatics.Id.Updated += count;
        UserStatics.id = 42;
        UserStatics.username = "alice";
        Assert.Equal(42, UserStatics.Id.Value);
        Assert.Equal("alice", UserStatics.Username.Value);
        UserStatics.Id.Value = 7;
        Assert.Equal(7, UserStatics.id);
        UserStatics.ResetData();
        UserStatics.Id.Updated -= count;
        Assert.Equal(0, UserStatics.id);
        Assert.Equal(string.Empty, UserStatics.Username.Value);
        Assert.True(UserStatics.isGuest);
        Assert.Equal(3, updates);
    }

    [Fact]
    public void CashierBalancesAreOneValueWithTheirObservables()
    {
        EngineLoop.Reset();
        Cashier.availableCashBalance = 12.5;
        Cashier.ChipBalance.Value = 300;
        Assert.Equal(12.5, Cashier.AvailableCashBalance.Value);
        Assert.Equal(300, Cashier.chipBalance);
    }

    [Fact]
    public void TournamentStatusesParseFromServerKeysInCourseOrder()
    {
        EngineLoop.Reset();
        Assert.Equal(GameStatics.TournamentStatus.Registering, GameStatics.GetTournamentStatus("Registering"));
        Assert.Equal(GameStatics.TournamentStatus.RegistrationOver, GameStatics.GetTournamentStatus("registration_over"));
        Assert.Equal(GameStatics.TournamentStatus.RegistrationFull, GameStatics.GetTournamentStatus("registrations_full"));
        Assert.Equal(GameStatics.TournamentStatus.Cancelled, GameStatics.GetTournamentStatus("Cancelled"));
        Assert.Equal(GameStatics.TournamentStatus.Undefined, GameStatics.GetTournamentStatus("all"));
        Assert.True(GameStatics.GetTournamentStatus("live") < GameStatics.TournamentStatus.Ended);
        Assert.True(GameStatics.GetTournamentStatus("ended") >= GameStatics.TournamentStatus.Ended);
    }

    [Fact]
    public void MoneyAndGameTypesCompareByMeaning()
    {
        EngineLoop.Reset();
        Assert.True(GameStatics.CompareMoneyTypes("cash", "real_money"));
        Assert.True(GameStatics.CompareMoneyTypes("chip", "virtual_money"));
        Assert.False(GameStatics.CompareMoneyTypes("chip", "real_money"));
        Assert.False(GameStatics.CompareMoneyTypes("gold", "real_money"));
        Assert.True(GameStatics.CompareGameTypes("TEXAS_HOLDEM", "texas"));
        Assert.False(GameStatics.CompareGameTypes("7_STUD", "badugi"));
        Assert.Equal(GameStatics.GameType.SevenStud, GameStatics.GetGameType("SEVEN_CARD_STUD"));
        Assert.True(GameStatics.CompareUsernames("Bob ", "bob"));
    }

    [Fact]
    public void ValidationRulesOfTheForms()
    {
        EngineLoop.Reset();
        Assert.True(Validation.IsEmail("a.b@mail.example"));
        Assert.False(Validation.IsEmail("a.b@mail"));
        Assert.False(Validation.IsEmail("a b@mail.example"));
        Assert.True(Validation.HasLengthBetween("123456", 6, 15));
        Assert.False(Validation.HasLengthBetween("12345", 6, 15));
        Assert.False(Validation.HasLengthBetween("1234567890123456", 6, 15));
        Assert.True(Validation.HasEmptyChars("pass word"));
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
        TimeZoneData.currentTimeZoneOffset.Value = old;
        Assert.Equal(new DateTime(2024, 3, 2, 5, 30, 0), local);
        Assert.Equal("2024-03-02 05:30:00", s);
    }
}
