// Stand-in for the host's Soneta.Place: payrolls, their elements and components, the pay settings
// and the base of pay algorithms.
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;

namespace Soneta.Place;

public class PlaceModule(Session session)
{
    public static PlaceModule GetInstance(Row row) => row.Session.GetModule<PlaceModule>();
    public WyplatyTable Wyplaty { get; } = new(session);
    public ConfigPlace Config { get; } = new();
}

public class WyplatyTable(Session session) : Table<Wyplata>(session)
{
    public Key<Wyplata> WgPracownik => new(this, w => w.Pracownik, w => new FromTo(w.Data, w.Data));
}

public class ConfigPlace
{
    public ConfigWynagrodzenia Wynagrodzenia { get; } = new();
}

public class ConfigWynagrodzenia
{
    public WartoscWCzasie Najniższe { get; } = [];
    public WartoscWCzasie MinimalnyDochódDeklarowany { get; } = [];
    public WartoscWCzasie MinimalnyDochódRozpDział { get; } = [];
}

public class Wyplata : Row
{
    public Pracownik Pracownik { get; set; }
    public Date Data { get; set; }
    public List<WypElement> ElementyWgKolejności { get; } = [];

    public WypElement Dodaj(WypElement element)
    {
        element.Wyplata = this;
        element.Session = Session;
        ElementyWgKolejności.Add(element);
        return element;
    }
}

public class WypElement : Row
{
    public Wyplata Wyplata { get; set; }
    public DefinicjaElementu Definicja { get; set; }
    public FromTo Okres { get; set; }
    public Currency Wartosc { get; set; }
    public int Dni { get; set; }
    public Time Czas { get; set; }
    public List<string> ZapisObliczen { get; } = [];
    public Date Data => Wyplata.Data;
    public Pracownik Pracownik => Wyplata.Pracownik;
    public PracHistoria PracHistoria => Pracownik[Okres.To];
}

public class DefinicjaElementu : Row
{
    public Guid Guid { get; set; }
}

public class WypSkladnik
{
    public FromTo Okres { get; set; }
    public Time Czas { get; set; }
    public DoubleCy Podstawa1 { get; set; }
    public DoubleCy Podstawa2 { get; set; }
    public DoubleCy Podstawa3 { get; set; }
    public DoubleCy Podstawa4 { get; set; }
}

public abstract class AlgorytmBase(Pracownik pracownik)
{
    public Pracownik Pracownik => pracownik;
    public abstract void Podstawa(WypElement element, WypSkladnik skladnik);
    public abstract Currency Wartosc(WypElement element, WypSkladnik skladnik);

    /// <summary>
    /// The hourly grade rate on the date; a monthly amount over the month's statutory norm.
    /// </summary>
    public DoubleCy StawkaZaszeregowaniaNorm1h(Date data)
    {
        EtatPracownika etat = pracownik[data].Etat;
        Currency stawka = etat.Zaszeregowanie.AktualnaStawka(data);
        if (etat.Zaszeregowanie.RodzajStawki == RodzajStawkiZaszeregowania.Godzinowa) return stawka;
        return stawka / KalkulatorKodeksowy.NormaWym(etat.Zaszeregowanie.Wymiar, etat.Kalendarz.NormaDobowa, new YearMonth(data)).Czas;
    }
}

public static class AlgorytmyPłacowe
{
    /// <summary>
    /// The minimum wage in force on the date over the month's full-time statutory norm.
    /// </summary>
    public static DoubleCy NajniższeWynagrodzenie1h(Pracownik pracownik, Date data, bool normatywna) =>
        PlaceModule.GetInstance(pracownik).Config.Wynagrodzenia.Najniższe[data]
        / KalkulatorKodeksowy.NormaWym(new Fraction(1, 1), pracownik[data].Etat.Kalendarz.NormaDobowa, new YearMonth(data)).Czas;
}
