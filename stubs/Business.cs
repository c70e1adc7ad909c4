// Stand-in for the host's Soneta.Business: the session with its modules, rows, tables, their keys
// and field conditions.
using System.Collections;
using Soneta.Types;

namespace Soneta.Business;

public class Session
{
    private readonly Dictionary<Type, object> moduly = [];

    /// <summary>
    /// The session's one instance of a module, made on first use with the session as its argument.
    /// </summary>
    public T GetModule<T>()
    {
        if (!moduly.TryGetValue(typeof(T), out object modul))
            moduly[typeof(T)] = modul = Activator.CreateInstance(typeof(T), this);
        return (T)modul;
    }
}

public class Row
{
    public Session Session { get; set; }
    public FeatureCollection Features { get; } = [];
}

public class FeatureCollection : Dictionary<string, object>;

public class Table<T>(Session session) : IEnumerable<T> where T : Row
{
    private readonly List<T> wiersze = [];

    public T Add(T row)
    {
        row.Session = session;
        wiersze.Add(row);
        return row;
    }

    public IEnumerable<T> CreateView() => [.. wiersze];
    public IEnumerator<T> GetEnumerator() => wiersze.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// A key over a row and a period: <c>[row]</c> gives the rows of that row, <c>[row, date]</c> those
/// whose period holds the date.
/// </summary>
public class Key<T>(IEnumerable<T> wiersze, Func<T, Row> wiersz, Func<T, FromTo> okres) where T : Row
{
    public SubTable<T> this[Row wartosc] => new(wiersze.Where(w => wiersz(w) == wartosc), w => okres(w).From);
    public SubTable<T> this[Row wartosc, Date data] => new(this[wartosc].Where(w => okres(w).Contains(data)), w => okres(w).From);
}

/// <summary>
/// Rows of a key, each with the date that a period narrows them by.
/// </summary>
public class SubTable : IEnumerable
{
    private readonly IEnumerable<Row> wiersze;
    private readonly Func<Row, Date> data;

    public SubTable(IEnumerable<Row> wiersze, Func<Row, Date> data)
    {
        this.wiersze = wiersze;
        this.data = data;
    }

    public SubTable(SubTable subTable, FromTo okres) : this(subTable.wiersze.Where(w => okres.Contains(subTable.data(w))), subTable.data) { }

    public IEnumerator GetEnumerator() => wiersze.GetEnumerator();
}

public class SubTable<T> : SubTable, IEnumerable<T> where T : Row
{
    private readonly IEnumerable<T> wiersze;
    private readonly Func<T, Date> data;

    public SubTable(IEnumerable<T> wiersze, Func<T, Date> data) : base(wiersze, w => data((T)w))
    {
        this.wiersze = wiersze;
        this.data = data;
    }

    public SubTable<T> this[FieldCondition warunek] => new(wiersze.Where(warunek.Spelnia), data);
    public new IEnumerator<T> GetEnumerator() => wiersze.GetEnumerator();
}

public abstract class FieldCondition
{
    public abstract bool Spelnia(Row row);

    /// <summary>
    /// Rows whose property of that name equals the value.
    /// </summary>
    public class Equal(string pole, object wartosc) : FieldCondition
    {
        public override bool Spelnia(Row row) => Equals(row.GetType().GetProperty(pole).GetValue(row), wartosc);
    }
}
