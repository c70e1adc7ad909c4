/*
 * Tests that Tools.StawkaZaszeregowania1h turns an employee's pay grade into an hourly rate on one
 * February date. Each test starts from a fresh Przyklad fixture. The theory first overwrites the
 * grade kind, the rate type and amount, the owner's ZUS reduction and the minimum declared
 * incomes, and only then asks for the rate.
 */
using dorbenor.timetracking.copyright.place.ubis;
using Soneta.Kadry;
using Soneta.Place;
using Soneta.Types;
using static Soneta.Kadry.RodzajeObnizeniaPodstawZUS;
using static Soneta.Kadry.RodzajStawkiZaszeregowania;
using static Soneta.Kadry.TypStawkiZaszeregowania;

public class ToolsTests
{
    /// <summary>
    /// This date falls in February 2026, so every expected rate is a monthly amount divided by 160
    /// h.
    /// </summary>
    private static readonly Date Data = new(2026, 2, 10);
    /// <summary>
    /// xUnit creates a new class instance for each test, so no test sees another's changes to the
    /// fixture.
    /// </summary>
    private readonly Przyklad przyklad = new();

    [Fact]
    public void StawkaMiesiecznaToKwotaPrzezNormeMiesiaca()
    {
        // 6000.00 over February's 160 h, by the plan and by the statutory norm alike.
        Assert.Equal(37.50, Tools.StawkaZaszeregowania1h(przyklad.Pracownik, Data).Value);
        Assert.Equal(37.50, Tools.StawkaZaszeregowania1h(przyklad.Pracownik, Data, true).Value);
    }

    [Theory]
    [InlineData(Godzinowa, Kwotowa, 40, Brak, 40.00)]
    [InlineData(Właściciel, Kwotowa, 8000, Brak, 50.00)]
    // An owner with no amount: the declared minimum income 4800.00, or 1600.00 with a reduced
    // ZUS base, over 160 h.
    [InlineData(Właściciel, Kwotowa, 0, Brak, 30.00)]
    [InlineData(Właściciel, Kwotowa, 0, RozpoczęcieDziałalności, 10.00)]
    // Tied to the minimum wage: 4806.00 over 160 h, whatever the grade's own amount.
    [InlineData(Miesięczna, WMinimalnym, 6000, Brak, 30.0375)]
    public void StawkaWgRodzajuZaszeregowania(RodzajStawkiZaszeregowania rodzaj, TypStawkiZaszeregowania typ, int stawka, RodzajeObnizeniaPodstawZUS obnizenie, double oczekiwana)
    {
        Zaszeregowanie zaszeregowanie = przyklad.Historia.Etat.Zaszeregowanie;
        zaszeregowanie.RodzajStawki = rodzaj;
        zaszeregowanie.TypStawki = typ;
        // The amount takes effect from 1 January, so it applies on Data. For example, an owner's
        // 8000 over 160 h gives 50.00.
        zaszeregowanie.Stawki.Add(new Date(2026, 1, 1), stawka);
        przyklad.Historia.Wlasciciel.RodzajObnizeniaPodstawyZUS = obnizenie;
        ConfigWynagrodzenia config = PlaceModule.GetInstance(przyklad.Pracownik).Config.Wynagrodzenia;
        config.MinimalnyDochódDeklarowany.Add(new Date(2026, 1, 1), 4800m);
        config.MinimalnyDochódRozpDział.Add(new Date(2026, 1, 1), 1600m);

        // The rate is compared to four decimal places, which is enough for 4806 / 160 = 30.0375.
        Assert.Equal(oczekiwana, Tools.StawkaZaszeregowania1h(przyklad.Pracownik, Data).Value, 4);
    }

    [Fact]
    public void InnyRodzajStawkiJestOdrzucany()
    {
        // 99 matches none of the rate kinds the method handles, so the call must throw.
        przyklad.Historia.Etat.Zaszeregowanie.RodzajStawki = (RodzajStawkiZaszeregowania)99;

        Assert.Throws<UnexpectedValueException>(() => Tools.StawkaZaszeregowania1h(przyklad.Pracownik, Data));
    }
}
