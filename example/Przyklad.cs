// The example's data, put into a session of the host's stand-in as the host would hold it: one
// employee, the previous month's registrations of creative work, an absence and a payroll.
using dorbenor.timetracking;
using dorbenor.timetracking.copyright.Model;
using dorbenor.timetracking.Enums;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Place;
using Soneta.Types;

public class Przyklad
{
    public delegate void Wylicz(ref WypSkladnik skladnik, WypElement element);

    public static readonly FromTo Luty = new(new Date(2026, 2, 1), new Date(2026, 2, 28));
    public static readonly FromTo Marzec = new(new Date(2026, 3, 1), new Date(2026, 3, 31));

    public Session Sesja { get; } = new();
    public PracHistoria Historia { get; } = new()
    {
        Aktualnosc = new FromTo(new Date(2020, 1, 1), new Date(2030, 12, 31)),
        Etat =
        {
            Wymiar = new Fraction(1, 1),
            Okres = new FromTo(new Date(2020, 1, 1), new Date(2030, 12, 31)),
            Kalendarz = { NormaDobowa = new Time(8, 0) },
            Zaszeregowanie = { RodzajStawki = RodzajStawkiZaszeregowania.Miesięczna, Stawki = { { new Date(2020, 1, 1), 6000m } } },
        },
        Urodzony = { Data = new Date(1990, 5, 20) },
        Podatki = { Pit26 = NaliczajPit26.Tak },
    };
    public Pracownik Pracownik { get; }
    public DefinicjaNieobecnosci Urlop { get; }
    public Wyplata Wyplata { get; }
    public WypElement Honorarium { get; }
    public WypElement Potracenie { get; }
    public WypElement Tworcze { get; }

    public Przyklad()
    {
        Pracownik = new Pracownik { Session = Sesja, Nazwisko = "Nowak", Historia = { Historia } };
        PlaceModule place = PlaceModule.GetInstance(Pracownik);
        place.Config.Wynagrodzenia.Najniższe.Add(new Date(2026, 1, 1), 4806m);

        // February's registrations: 88 settled hours for the fee, 40 authorized ones for the
        // creative income components.
        Table<RejestracjaPracyTworczej> rejestracje = TimeTrackingCopyRightModule.GetInstance(Pracownik).RejPracyTworczej;
        rejestracje.Add(new RejestracjaPracyTworczej
        {
            Pracownik = Pracownik,
            Okres = Luty.From.ToYearMonth(),
            StatusWniosku = StatusWniosku.Rozliczony,
            PozycjaPracyTworczej =
            {
                new() { Dzien2 = 8, Dzien3 = 8, Dzien4 = 8, Dzien5 = 8, Dzien6 = 8 },
                new() { Dzien9 = 8, Dzien10 = 8, Dzien11 = 8, Dzien12 = 8, Dzien13 = 8, Dzien18 = 8 },
            },
        });
        rejestracje.Add(new RejestracjaPracyTworczej
        {
            Pracownik = Pracownik,
            Okres = Luty.From.ToYearMonth(),
            StatusWniosku = StatusWniosku.Authorized,
            PozycjaPracyTworczej = { new() { Dzien2 = 8, Dzien3 = 8, Dzien4 = 8, Dzien5 = 8, Dzien6 = 8 } },
        });

        // Two days of leave in February, taken out of basic pay before the 85% limit.
        Urlop = KalendModule.GetInstance(Pracownik).DefNieobecnosci.Add(new DefinicjaNieobecnosci
        {
            Typ = TypNieobecnosci.UrlopWypoczynkowy,
            Guid = new Guid("00000000-0006-0005-0015-000000000000"),
            Features = { ["NieWliczajCr"] = true },
        });
        Pracownik.Nieobecnosci.Add(new Nieobecnosc { Definicja = Urlop, Okres = new FromTo(new Date(2026, 2, 16), new Date(2026, 2, 17)) });

        // March's payroll: basic pay and overtime, both counted for the minimum wage, the fee, its
        // deduction, and the element paying February's creative work.
        Wyplata = place.Wyplaty.Add(new Wyplata { Pracownik = Pracownik, Data = new Date(2026, 3, 10) });
        Wyplata.Dodaj(new WypElement { Definicja = WliczanyCr("00000000-0007-0002-0002-000000000000"), Okres = Marzec, Wartosc = 6000m });
        Wyplata.Dodaj(new WypElement { Definicja = WliczanyCr("48bd70ce-d0c4-46ed-a08b-1ac26f8578a0"), Okres = Marzec, Wartosc = 500m });
        Honorarium = Wyplata.Dodaj(new WypElement { Definicja = new DefinicjaElementu { Guid = new Guid("5b6be17c-d5b9-4993-b655-7567ac595135") }, Okres = Marzec });
        Potracenie = Wyplata.Dodaj(new WypElement { Definicja = new DefinicjaElementu(), Okres = Marzec });
        Tworcze = Wyplata.Dodaj(new WypElement { Definicja = new DefinicjaElementu(), Okres = Luty });
    }

    private static DefinicjaElementu WliczanyCr(string guid) => new() { Guid = new Guid(guid), Features = { ["WliczajCr"] = true } };

    /// <summary>
    /// Runs an algorithm as the host does: Podstawa, then Wartosc, stored on the element.
    /// </summary>
    public static WypSkladnik Licz(AlgorytmBase algorytm, WypElement element)
    {
        WypSkladnik skladnik = new() { Okres = element.Okres };
        algorytm.Podstawa(element, skladnik);
        element.Wartosc = algorytm.Wartosc(element, skladnik);
        return skladnik;
    }

    public static WypSkladnik Licz(Wylicz wylicz, WypElement element)
    {
        WypSkladnik skladnik = new() { Okres = element.Okres };
        wylicz(ref skladnik, element);
        return skladnik;
    }
}
