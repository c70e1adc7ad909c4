/*
 * Tests WynagrodzenieCr's payout methods on the fixture's Tworcze element. Each test runs one
 * method through Przyklad.Licz and checks the resulting component's hours and Podstawa1. The
 * hourly rate is 37.50 from 6000 / 160, and the fixture registers 40 authorized hours. The age
 * tests check that income lands in either the 50% relief component or the under-26 one, depending
 * on age on the payout date and the PIT-26 setting.
 */
using dorbenor.timetracking.copyright.place.ubis;
using Soneta.Kadry;
using Soneta.Place;
using Soneta.Types;

public class WynagrodzenieCrTests
{
    private readonly Przyklad przyklad = new();

    [Fact]
    public void HonorariumToStawkaRazyNormaOkresu()
    {
        // 6000.00 / 160 h * 160 h of February.
        WypSkladnik skladnik = Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenieHonorarium, przyklad.Tworcze);

        // Comparing tuples checks the hours and the amount in a single assertion.
        Assert.Equal((new Time(160, 0), 6000.00), (skladnik.Czas, skladnik.Podstawa1.Value));
    }

    [Fact]
    public void Przychod50ZZatwierdzonejRejestracji()
    {
        // 40 authorized hours at 37.50; the employee is 35.
        WypSkladnik skladnik = Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenie50, przyklad.Tworcze);

        Assert.Equal((new Time(40, 0), 1500.00), (skladnik.Czas, skladnik.Podstawa1.Value));
    }

    [Fact]
    public void Przychod50MinusOdwracaPrzychod50()
    {
        WypSkladnik skladnik = Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenie50Minus, przyklad.Tworcze);

        // The hours stay at 40 and the amount is negated, so this component offsets the 1500.00
        // from Przychod50.
        Assert.Equal((new Time(40, 0), -1500.00), (skladnik.Czas, skladnik.Podstawa1.Value));
    }

    [Theory]
    // 26 on the payout date, 2026-03-10: the 50% relief.
    [InlineData(2000, 3, 10, NaliczajPit26.Tak, 1500, 0)]
    // Still 25 on the payout date: the under-26 relief.
    [InlineData(2000, 3, 11, NaliczajPit26.Tak, 0, 1500)]
    // Under 26 without PIT-26 relief applied: the 50% relief.
    [InlineData(2001, 3, 10, NaliczajPit26.Nie, 1500, 0)]
    public void PrzychodWgWiekuWDniuWyplatyIPit26(int rok, int miesiac, int dzien, NaliczajPit26 pit26, double przychod50, double przychod26)
    {
        // Age counts on the payout date, 2026-03-10. Someone born 2000-03-10 turns 26 that day,
        // while someone born 2000-03-11 is still 25.
        przyklad.Historia.Urodzony.Data = new Date(rok, miesiac, dzien);
        przyklad.Historia.Podatki.Pit26 = pit26;

        Assert.Equal(przychod50, Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenie50, przyklad.Tworcze).Podstawa1.Value);
        // In every case the whole 1500 lands in exactly one of the two components.
        Assert.Equal(przychod26, Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenie26_50, przyklad.Tworcze).Podstawa1.Value);
    }

    [Fact]
    public void GodzinyPozaOkresemEtatuSaPomijane()
    {
        // Employment from 4 February leaves out the 16 h of 2 and 3 February.
        przyklad.Historia.Etat.Okres = new FromTo(new Date(2026, 2, 4), new Date(2030, 12, 31));

        WypSkladnik skladnik = Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenie50, przyklad.Tworcze);

        // 40 h minus 16 h leaves 24 h, and 24 h at 37.50 gives 900.00.
        Assert.Equal((new Time(24, 0), 900.00), (skladnik.Czas, skladnik.Podstawa1.Value));
    }
}
