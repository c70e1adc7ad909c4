// Stand-in for the host's Soneta.Kadry: the employee, the history of their data by date, and grades.
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Types;

namespace Soneta.Kadry;

public class Pracownik : Row
{
    public string Nazwisko { get; set; }
    public List<PracHistoria> Historia { get; } = [];
    public NieobecnosciPracownika Nieobecnosci { get; } = [];
    public CzasyPracownika Czasy => new(this);

    /// <summary>
    /// The history in force on the date, or null where none is.
    /// </summary>
    public PracHistoria this[Date data] => Historia.LastOrDefault(h => h.Aktualnosc.Contains(data));

    public override string ToString() => Nazwisko;
}

public class NieobecnosciPracownika : List<Nieobecnosc>
{
    /// <summary>
    /// Absences that reach into the period.
    /// </summary>
    public IEnumerable<Nieobecnosc> this[FromTo okres] => this.Where(n => n.Okres.From <= okres.To && okres.From <= n.Okres.To);
}

public class CzasyPracownika(Pracownik pracownik)
{
    public KalkulatorPlanuBase KalkPlanu => new();

    /// <summary>
    /// The employee's working-time norm: each day's by the history in force on it.
    /// </summary>
    public Norma Norma(FromTo okres) => new(new Time(0, okres.Sum(d => pracownik[d] is { } h
        ? KalkulatorKodeksowy.NormaWym(h.Etat.Wymiar, h.Etat.Kalendarz.NormaDobowa, new FromTo(d, d)).Czas.Minuty
        : 0)));
}

public class PracHistoria : Row
{
    public FromTo Aktualnosc { get; set; }
    public EtatPracownika Etat { get; } = new();
    public DaneWlasciciela Wlasciciel { get; } = new();
    public DaneUrodzenia Urodzony { get; } = new();
    public PodatkiPracownika Podatki { get; } = new();
}

public class EtatPracownika
{
    public Fraction Wymiar { get; set; } = new(1, 1);
    public FromTo Okres { get; set; }
    public Zaszeregowanie Zaszeregowanie { get; } = new();
    public Kalendarz Kalendarz { get; } = new();
}

public class DaneWlasciciela
{
    public RodzajeObnizeniaPodstawZUS RodzajObnizeniaPodstawyZUS { get; set; }
}

public class DaneUrodzenia
{
    public Date Data { get; set; }
}

public class PodatkiPracownika
{
    public NaliczajPit26 Pit26 { get; set; }
}

public class Zaszeregowanie
{
    public TypStawkiZaszeregowania TypStawki { get; set; }
    public RodzajStawkiZaszeregowania RodzajStawki { get; set; }
    public Fraction Wymiar { get; set; } = new(1, 1);
    public WartoscWCzasie Stawki { get; } = [];
    public Currency AktualnaStawka(Date data) => Stawki[data];
}

public enum TypStawkiZaszeregowania { Kwotowa, WMinimalnym }

public enum RodzajStawkiZaszeregowania { Miesięczna, Godzinowa, Właściciel }

public enum RodzajeObnizeniaPodstawZUS { Brak, RozpoczęcieDziałalności }

public enum NaliczajPit26 { Tak, Nie }
