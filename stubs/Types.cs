// Stand-in for the host's Soneta.Types: money, rates, hours, dates and periods, computed for real.
using System.Collections;
using System.Globalization;

namespace Soneta.Types;

/// <summary>
/// Money, kept to the grosz.
/// </summary>
public readonly record struct Currency
{
    public static readonly Currency Zero = new(0m);
    public Currency(decimal value) => Value = Math.Round(value, 2, MidpointRounding.AwayFromZero);
    public decimal Value { get; }
    public static implicit operator decimal(Currency c) => c.Value;
    public static implicit operator Currency(decimal d) => new(d);
    public static DoubleCy operator *(double a, Currency b) => new(a * (double)b.Value);
    public override string ToString() => Value.ToString("0.00", CultureInfo.InvariantCulture);
}

/// <summary>
/// Money or a rate at full precision, rounded only when asked or when turned into Currency.
/// </summary>
public readonly record struct DoubleCy(double Value)
{
    public static readonly DoubleCy Zero = new(0);
    public static DoubleCy Round(DoubleCy d, int decimals) => new(Math.Round(d.Value, decimals, MidpointRounding.AwayFromZero));
    public static implicit operator DoubleCy(decimal d) => new((double)d);
    public static implicit operator DoubleCy(Currency c) => new((double)c.Value);
    public static explicit operator Currency(DoubleCy d) => new((decimal)d.Value);
    public static DoubleCy operator +(DoubleCy a, DoubleCy b) => new(a.Value + b.Value);
    public static DoubleCy operator *(DoubleCy a, double b) => new(a.Value * b);
    public static DoubleCy operator /(DoubleCy a, double b) => new(a.Value / b);
    public static bool operator <(DoubleCy a, DoubleCy b) => a.Value < b.Value;
    public static bool operator >(DoubleCy a, DoubleCy b) => a.Value > b.Value;
    public override string ToString() => Value.ToString("0.00##", CultureInfo.InvariantCulture);
}

/// <summary>
/// A share: <c>new Percent(85, 100)</c> is 85%.
/// </summary>
public readonly record struct Percent(decimal Licznik, decimal Mianownik)
{
    public static Currency operator *(Currency c, Percent p) => new(c.Value * p.Licznik / p.Mianownik);
}

/// <summary>
/// A job fraction such as 1/2.
/// </summary>
public readonly record struct Fraction(int Licznik, int Mianownik)
{
    public static explicit operator double(Fraction f) => (double)f.Licznik / f.Mianownik;
}

/// <summary>
/// Hours and minutes; a rate times hours is money, money over hours is a rate.
/// </summary>
public readonly record struct Time
{
    public static readonly Time Zero = default;
    public Time(int hours, int minutes) => Minuty = hours * 60 + minutes;
    public int Minuty { get; }
    public static Time operator *(Time t, double d) => new(0, (int)Math.Round(t.Minuty * d));
    public static bool operator <=(Time a, Time b) => a.Minuty <= b.Minuty;
    public static bool operator >=(Time a, Time b) => a.Minuty >= b.Minuty;
    public static DoubleCy operator *(DoubleCy stawka, Time t) => stawka * (t.Minuty / 60.0);
    public static DoubleCy operator *(Time t, DoubleCy stawka) => stawka * t;
    public static DoubleCy operator /(DoubleCy kwota, Time t) => kwota / (t.Minuty / 60.0);
    public override string ToString() => $"{Minuty / 60}:{Minuty % 60:00}";
}

public readonly record struct Date : IComparable<Date>
{
    readonly DateTime data;
    public Date(DateTime data) => this.data = data.Date;
    public Date(int year, int month, int day) : this(new DateTime(year, month, day)) { }
    public int Day => data.Day;
    public DayOfWeek DayOfWeek => data.DayOfWeek;
    public Date AddDays(int days) => new(data.AddDays(days));
    public Date AddMonths(int months) => new(data.AddMonths(months));
    public Date FirstDayMonth() => new(data.Year, data.Month, 1);
    public Date LastDayMonth() => FirstDayMonth().AddMonths(1).AddDays(-1);
    public YearMonth ToYearMonth() => new(this);
    public int CompareTo(Date other) => data.CompareTo(other.data);
    public static bool operator <=(Date a, Date b) => a.data <= b.data;
    public static bool operator >=(Date a, Date b) => a.data >= b.data;
    public static explicit operator DateTime(Date d) => d.data;
}

public readonly record struct YearMonth
{
    readonly Date pierwszy;
    public YearMonth(Date data) => pierwszy = data.FirstDayMonth();
    public FromTo ToFromTo() => new(pierwszy, pierwszy.LastDayMonth());
    public static implicit operator FromTo(YearMonth m) => m.ToFromTo();
}

/// <summary>
/// A period of whole days, enumerated day by day.
/// </summary>
public class FromTo(Date from, Date to) : IEnumerable<Date>
{
    public Date From => from;
    public Date To => to;
    public static FromTo Month(Date data) => data.ToYearMonth();
    public bool Contains(Date data) => from <= data && data <= to;
    public IEnumerator<Date> GetEnumerator()
    {
        for (Date d = from; d <= to; d = d.AddDays(1)) yield return d;
    }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// Values by the date they come into force; reading a date gives the one in force on it.
/// </summary>
public class WartoscWCzasie : SortedList<Date, Currency>
{
    public new Currency this[Date data] => this.LastOrDefault(w => w.Key <= data).Value;
}

public class UnexpectedValueException(object obiekt, string pole) : Exception($"Unexpected value of {pole} in {obiekt}.");
