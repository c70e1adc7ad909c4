/*
 * Tests of the fee algorithm HonAut, its deduction HonAutM and the absence valuation
 * WartoscDlaNieobecnosci, run on the example's data. Each test changes one piece of that data,
 * such as the minimum wage, the fee's period, the registrations or the absences, and then checks
 * the computed component and the value stored on the element. Tests for the deduction run the fee
 * first, because the deduction reads the fee's stored value.
 */
using dorbenor.timetracking;
using dorbenor.timetracking.copyright.Model;
using dorbenor.timetracking.Enums;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Place;
using Soneta.Types;

public class HonAutTests
{
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so each test gets its own Przyklad
    /// and Session, and with them its own modules, registrations and minimum wage; one test's
    /// changes don't reach another.
    /// </summary>
    private readonly Przyklad przyklad = new();

    [Fact]
    public void HonorariumToMniejszaZKwotyRIOgraniczenia()
    {
        // R = 6000.00 * 88 h / 176 h = 3000.00. Pay without 600.00 of leave is 5400.00, its 85%
        // 4590.00, and 85% of 500.00 overtime 425.00; 6500.00 - 4590.00 is not above 4806.00, so
        // the limit is 6500.00 - 4806.00 + 425.00 = 2119.00, below R.
        WypSkladnik skladnik = Przyklad.Licz(new HonAut(przyklad.Pracownik), przyklad.Honorarium);

        Assert.Equal(new Time(88, 0), skladnik.Czas);
        Assert.Equal((2119.00, 5400.00, 600.00, 5900.00), (skladnik.Podstawa1.Value, skladnik.Podstawa2.Value, skladnik.Podstawa3.Value, skladnik.Podstawa4.Value));
        Assert.Equal(2119.00m, przyklad.Honorarium.Wartosc.Value);
        // Only the last line of the calculation log is checked; earlier entries may change freely.
        Assert.Equal("Kwota honorarium autorskiego: 2119.00", przyklad.Honorarium.ZapisObliczen.Last());
    }

    [Theory]
    // 6500.00 - 4590.00 is above 1000.00: the whole limit, 4590.00 + 425.00, is above R = 3000.00.
    [InlineData(1000, 3000, 3000)]
    // 6500.00 - 7000.00 + 425.00 is a negative fee, paid as zero.
    [InlineData(7000, -75, 0)]
    public void HonorariumWgPlacyMinimalnej(int minimalna, double podstawa, int wartosc)
    {
        // WartoscWCzasie gives the last entry whose date is not after the one read, so from 1
        // March this value replaces the 4806.00 in force since January, as on the payroll date of
        // 10 March.
        PlaceModule.GetInstance(przyklad.Pracownik).Config.Wynagrodzenia.Najniższe.Add(new Date(2026, 3, 1), minimalna);

        WypSkladnik skladnik = Przyklad.Licz(new HonAut(przyklad.Pracownik), przyklad.Honorarium);

        Assert.Equal(podstawa, skladnik.Podstawa1.Value);
        // In the second case Podstawa1 keeps the negative limit of -75, while the stored value is
        // 0.
        Assert.Equal(wartosc, przyklad.Honorarium.Wartosc.Value);
    }

    [Fact]
    public void BezNormyCzasuPracyNieMaHonorarium()
    {
        // A weekend has no working-time norm.
        przyklad.Honorarium.Okres = new FromTo(new Date(2026, 3, 7), new Date(2026, 3, 8));

        WypSkladnik skladnik = Przyklad.Licz(new HonAut(przyklad.Pracownik), przyklad.Honorarium);

        Assert.Equal((0.0, 0m), (skladnik.Podstawa1.Value, przyklad.Honorarium.Wartosc.Value));
    }

    [Fact]
    public void LiczySieTylkoRozliczonaRejestracjaPracownikaZPoprzedniegoMiesiaca()
    {
        Table<RejestracjaPracyTworczej> rejestracje = TimeTrackingCopyRightModule.GetInstance(przyklad.Pracownik).RejPracyTworczej;
        // This is the 88-hour registration; after it, the employee's February registrations are
        // all Authorized.
        rejestracje.First(r => r.StatusWniosku == StatusWniosku.Rozliczony).StatusWniosku = StatusWniosku.Authorized;
        // A new Pracownik is a different object, so the key's reference comparison leaves this
        // registration out even though it is settled and from February.
        rejestracje.Add(new RejestracjaPracyTworczej { Pracownik = new Pracownik(), Okres = Przyklad.Luty.From.ToYearMonth(), StatusWniosku = StatusWniosku.Rozliczony, PozycjaPracyTworczej = { new() { Dzien2 = 8 } } });
        // A settled registration from the fee's own month, March, which the test expects not to
        // count.
        rejestracje.Add(new RejestracjaPracyTworczej { Pracownik = przyklad.Pracownik, Okres = Przyklad.Marzec.From.ToYearMonth(), StatusWniosku = StatusWniosku.Rozliczony, PozycjaPracyTworczej = { new() { Dzien2 = 8 } } });

        Assert.Equal(Time.Zero, new HonAut(przyklad.Pracownik).IloscGodzinPracyTworczej(przyklad.Honorarium));
    }

    [Fact]
    public void PotracenieToUjemneHonorariumTejSamejWyplaty()
    {
        // Licz stores the fee's value on the Honorarium element, which HonAutM then reads from the
        // same payroll.
        Przyklad.Licz(new HonAut(przyklad.Pracownik), przyklad.Honorarium);

        Przyklad.Licz(new HonAutM(przyklad.Pracownik), przyklad.Potracenie);

        Assert.Equal(-2119.00m, przyklad.Potracenie.Wartosc.Value);
    }

    [Fact]
    public void PotracenieBezDodatniegoHonorariumNieZmieniaPodstawy()
    {
        // The fee is not computed here, so Honorarium keeps the default Currency of 0.00.
        WypSkladnik skladnik = new() { Podstawa1 = 12.34m };

        new HonAutM(przyklad.Pracownik).Podstawa(przyklad.Potracenie, skladnik);

        Assert.Equal(12.34, skladnik.Podstawa1.Value);
    }

    /// <summary>
    /// February 2026 has 20 days from Monday to Friday, so its norm is 20 × 8 h = 160 h; the leave
    /// on 16–17 February falls on a Monday and a Tuesday.
    /// </summary>
    [Fact]
    public void WartoscNieobecnosciZPoprzedniegoMiesiaca()
    {
        // Two full days at 6000.00 / 160 h = 37.50 per hour, 8 h each.
        Assert.Equal(600.00m, WartoscCr(przyklad.Urlop));
    }

    [Fact]
    public void WartoscNieobecnosciWgRodzajuIRozliczen()
    {
        // A part-day absence adds its own 3 h at 37.50 to the two full days.
        przyklad.Pracownik.Nieobecnosci.Add(new Nieobecnosc { Definicja = przyklad.Urlop, Okres = new FromTo(new Date(2026, 2, 20), new Date(2026, 2, 20)), Czas = new Time(3, 0) });
        // Maternity leave is not valued, even under a listed definition.
        DefinicjaNieobecnosci macierzynski = new() { Typ = TypNieobecnosci.UrlopMacierzynski, Guid = przyklad.Urlop.Guid };
        przyklad.Pracownik.Nieobecnosci.Add(new Nieobecnosc { Definicja = macierzynski, Okres = Przyklad.Luty });
        // An unlisted definition counts only settlements paid in March: 2 days at 37.50 * 8 h.
        DefinicjaNieobecnosci inna = new();
        Nieobecnosc rozliczona = new() { Definicja = inna, Okres = new FromTo(new Date(2026, 2, 9), new Date(2026, 2, 10)) };
        rozliczona.Rozliczenia.Add(new WypElement { Wyplata = przyklad.Wyplata, Okres = Przyklad.Luty, Dni = 2 });
        // The April payroll's 5 days are left out; at 37.50 × 8 h they would add 1500.00 to the
        // expected 600.00.
        rozliczona.Rozliczenia.Add(new WypElement { Wyplata = new Wyplata { Data = new Date(2026, 4, 10) }, Okres = Przyklad.Luty, Dni = 5 });
        przyklad.Pracownik.Nieobecnosci.Add(rozliczona);

        // The 712.50 is 600.00 for 16–17 February plus 3 h × 37.50 = 112.50. The settled absence
        // belongs to another definition, so it doesn't change this sum.
        Assert.Equal((712.50m, 0m, 600.00m), (WartoscCr(przyklad.Urlop), WartoscCr(macierzynski), WartoscCr(inna)));
    }

    /// <summary>
    /// Values the definition against the March fee element with a fresh component, so every call
    /// starts from empty bases.
    /// </summary>
    private decimal WartoscCr(DefinicjaNieobecnosci definicja) =>
        new WartoscDlaNieobecnosci(przyklad.Pracownik, definicja).WartoscCr(przyklad.Honorarium, new WypSkladnik());
}
