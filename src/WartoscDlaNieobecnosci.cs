/*
 * Values one absence type for an employee; HonAut uses this to work out leave pay that is excluded
 * from creative-work pay. Podstawa and Wartosc do nothing, so the work happens in WartoscCr, which
 * prices the matching absences at the hourly grade rate. A separate helper collects payroll
 * elements by definition GUID.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Place;
using Soneta.Types;

namespace dorbenor.timetracking;

public class WartoscDlaNieobecnosci : AlgorytmBase
{
    public WartoscDlaNieobecnosci(Pracownik pracownik, DefinicjaNieobecnosci defNieobecnosci) : base(pracownik)
    {
        DefNieobecnosci = defNieobecnosci;
    }

    public DefinicjaNieobecnosci DefNieobecnosci { get; set; }

    public override void Podstawa(WypElement element, WypSkladnik skladnik)
    {

    }

    public override Currency Wartosc(WypElement element, WypSkladnik skladnik)
    {
        return Currency.Zero;
    }

    public Currency WartoscCr(WypElement element, WypSkladnik skladnik)
    {

        DoubleCy result = DoubleCy.Zero;
        // Absences are taken from the three months up to element.Data, but their days count only
        // when they fall in the previous calendar month.
        FromTo periodDni = new FromTo(element.Data.AddMonths(-3), element.Data);
        FromTo periodWyplaty = new FromTo(element.Data.AddMonths(-1).FirstDayMonth(), element.Data.AddMonths(-1).LastDayMonth());
        // Only absences of these definitions are priced day by day below; all other absences count
        // only through their settlements.
        List<Guid> guids = new List<Guid> {
            new Guid("00000000-0006-0005-0015-000000000000"),
            new Guid("9d1d7d6c-c21d-4ed9-8efb-244e0bf1570d"),
            new Guid("379b1cfe-e9ec-4b93-bc4e-67259c67cc28"),
            new Guid("c53ccf8f-f1e8-422a-b24e-b56e10e2ab0f"),
            new Guid("819f140a-ad38-42f4-9ad3-5ed9bd0d101a"),
            new Guid("5186718f-f7ab-43da-8d50-87e1821d29bf"),
            new Guid("77b7575e-b758-4d66-bdf1-1ac1bf947122"),
            new Guid("d901e905-2824-4003-bdde-6d6d3481dbc2"),
            new Guid("db07a440-ce4b-4c54-81cf-ea7fffb112b7"),
            new Guid("00000000-0006-0005-0037-000000000000"),
            new Guid("00000000-0006-0005-0020-000000000000"),
            new Guid("e914af7f-7625-4ddb-9a72-c1ee7d116438"),
            new Guid("00000000-0006-0005-0047-000000000000")};

        foreach (Nieobecnosc ob in element.Pracownik.Nieobecnosci[periodDni].Cast<Nieobecnosc>().Where(x => x.Definicja == this.DefNieobecnosci))
        {
            // Maternity leave is skipped entirely, in both branches.
            if (ob.Definicja.Typ == TypNieobecnosci.UrlopMacierzynski)
            {
                continue;
            }

            if (guids.Contains(ob.Definicja.Guid))
            {
                foreach (Date d in ob.Okres)
                {
                    if (periodWyplaty.Contains(d))
                    {
                        DoubleCy stawkiSzczegolne = StawkaZaszeregowaniaNorm1h(d);
                        // A full day is priced as 8 hours at the employee's fraction on that day,
                        // or zero when no employee record exists for it: rate 50 at full time
                        // gives 50 * 8 * 1 = 400.
                        DoubleCy razemZnormalnymCzasem = (StawkaZaszeregowaniaNorm1h(d) * new Time(8, 0) * (element.Pracownik[d] == null ? 0 : (double)element.Pracownik[d].Etat.Wymiar));
                        Time czas = Time.Zero;
                        int dni = 0;

                        // Each day adds either one full day or, for a partial absence, the
                        // absence's whole Czas at the hourly rate.
                        if (ob.Całodzienna())
                        {
                            dni++;
                        }
                        else
                        {
                            czas = ob.Czas;
                        }

                        result += stawkiSzczegolne * czas + razemZnormalnymCzasem * dni;

                    }
                }
            }

            // Settled absences are priced again from their settlement elements dated in the month
            // of element.Data, so one absence may add through both branches.
            if (ob.IsRozliczona)
            {
                foreach (WypElement wyp in ob.Rozliczenia)
                {
                    if (FromTo.Month(element.Data).Contains(wyp.Data))
                    {
                        // The rate and fraction come from the end of the settlement's period; full
                        // days multiply by wyp.Dni, and partial ones use wyp.Czas.
                        DoubleCy stawkiSzczegolne = StawkaZaszeregowaniaNorm1h(wyp.Okres.To);
                        DoubleCy razemZnormalnymCzasem = (StawkaZaszeregowaniaNorm1h(wyp.Okres.To) * new Time(8, 0) * ((element.Pracownik[wyp.Okres.To] == null) ? 0 : (double)element.Pracownik[wyp.Okres.To].Etat.Wymiar));
                        Time czas = Time.Zero;
                        int dni = 0;
                        if (ob.Całodzienna())
                        {
                            dni = wyp.Dni;
                        }
                        else
                        {
                            czas = wyp.Czas;
                        }

                        result += stawkiSzczegolne * czas + razemZnormalnymCzasem * dni;
                    }
                }
            }
        }

        return (Currency)result;
    }

    public List<WypElement> WypElementWgGuid(WypElement element, WypSkladnik skladnik, List<Guid> guids)
    {
        List<WypElement> wyniki = new List<WypElement>();
        // For each GUID in list order, searches the employee's payrolls for element.Data and then
        // the element's own payroll.
        var wyplaty = PlaceModule.GetInstance(element).Wyplaty.WgPracownik[element.Pracownik, element.Data].ToList();
        foreach (var guid in guids)
        {
            foreach (var wyplata in wyplaty)
            {
                foreach (var wypElement in wyplata.ElementyWgKolejności.Cast<WypElement>())
                {
                    if (wypElement.Definicja.Guid == guid)
                    {
                        wyniki.Add(wypElement);
                    }
                }
            }

            foreach (var wypElement in element.Wyplata.ElementyWgKolejności.Cast<WypElement>())
            {
                if (wypElement.Definicja.Guid == guid)
                {
                    wyniki.Add(wypElement);
                }
            }
        }

        return wyniki;
    }

}
