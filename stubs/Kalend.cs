// Stand-in for the host's Soneta.Kalend: absence definitions, absences and working-time norms.
using Soneta.Business;
using Soneta.Place;
using Soneta.Types;

namespace Soneta.Kalend;

public class KalendModule(Session session)
{
    public static KalendModule GetInstance(Row row) => row.Session.GetModule<KalendModule>();
    public Table<DefinicjaNieobecnosci> DefNieobecnosci { get; } = new(session);
}

public class DefinicjaNieobecnosci : Row
{
    public TypNieobecnosci Typ { get; set; }
    public Guid Guid { get; set; }
}

public enum TypNieobecnosci { UrlopWypoczynkowy, UrlopMacierzynski }

public class Nieobecnosc : Row
{
    public DefinicjaNieobecnosci Definicja { get; set; }
    public FromTo Okres { get; set; }

    /// <summary>
    /// The hours of a part-day absence on each of its days; none for a full-day one.
    /// </summary>
    public Time Czas { get; set; }
    public List<WypElement> Rozliczenia { get; } = [];
    public bool IsRozliczona => Rozliczenia.Count > 0;
    public bool Całodzienna() => Czas == Time.Zero;
}

public class Kalendarz
{
    public Time NormaDobowa { get; set; } = new(8, 0);
}

public record Norma(Time Czas);

public static class KalkulatorKodeksowy
{
    /// <summary>
    /// The daily norm times the job fraction on each Monday to Friday of the period.
    /// </summary>
    public static Norma NormaWym(Fraction wymiar, Time normaDobowa, FromTo okres) =>
        new(normaDobowa * ((double)wymiar * okres.Count(d => d.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday))));
}

public class KalkulatorPlanuBase
{
    public Norma NormaKodeksowaWym(Fraction wymiar, Time normaDobowa, FromTo okres) => KalkulatorKodeksowy.NormaWym(wymiar, normaDobowa, okres);
}
