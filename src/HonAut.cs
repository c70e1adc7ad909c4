/*
 * Computes a monthly author's fee base for an employee from the creative-work hours registered for
 * the previous month, then caps it. Podstawa fills the component's time and Podstawa1 through
 * Honorarium, and Wartosc later pays Podstawa1 only when it is positive. Honorarium gathers
 * overtime pay and base pay net of leave from the month's payroll elements, and derives a
 * proportional amount R. It then limits R by 85% figures and by a day-weighted minimum wage,
 * logging each step to ZapisObliczen. The three private Currency fields carry sums from Honorarium
 * to the two limit methods, so the order of calls matters.
 */
using dorbenor.timetracking.copyright.Model;
using dorbenor.timetracking.Enums;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Place;
using Soneta.Tools.Bool;
using Soneta.Types;

namespace dorbenor.timetracking
{
    public class HonAut : AlgorytmBase
    {
        /// <summary>
        /// Reset to zero at the start of each Honorarium run, then filled lazily by
        /// WynagrodzenieZasadniczeWylaczenieUrlopu and copied to Podstawa3.
        /// </summary>
        private Currency _wynagrodzenieZaUrlop;
        /// <summary>
        /// Set by Honorarium before LimitNadgodzinyWMiesiacu reads it; also part of Podstawa4.
        /// </summary>
        private Currency _wynagrodzenieNadgodziny;
        /// <summary>
        /// Base pay minus leave pay; must be set before LimitWMiesiacu runs, because that method
        /// takes 85% of it.
        /// </summary>
        private Currency _wynagrodzenieZasadniczeWylaczenieUrlopu;
        public HonAut(Pracownik pracownik) : base(pracownik) { }
        /// <summary>
        /// Set as a side effect of IloscGodzinPracyTworczej to the settled registration it found,
        /// or null when there is none.
        /// </summary>
        public RejestracjaPracyTworczej RejestracjaPracyTworczej { get; set; }

        public override void Podstawa(WypElement element, WypSkladnik skladnik)
        {
            // Honorarium looks up the creative hours again on its own; both calls query the same
            // previous-month registrations.
            skladnik.Czas = IloscGodzinPracyTworczej(element);
            skladnik.Podstawa1 = Honorarium(element, skladnik);

        }

        public Currency Honorarium(WypElement element, WypSkladnik skladnik)
        {
            element.ZapisObliczen.Add($"NALICZANIE HONORARIUM AUTORSKIEGO - PRACOWNIK {element.Pracownik}");
            // Cleared first so that the lazy check in WynagrodzenieZasadniczeWylaczenieUrlopu
            // recomputes leave pay for this run instead of reusing a value from an earlier
            // element.
            _wynagrodzenieZaUrlop = Currency.Zero;
            // The overtime and base-pay fields are filled here, before LimitWMiesiacu and
            // LimitNadgodzinyWMiesiacu read them further down.
            _wynagrodzenieNadgodziny = WynagrodzenieNadgodziny(element, skladnik);
            element.ZapisObliczen.Add($"Wynagrodzenie za nadgodziny: {_wynagrodzenieNadgodziny}");
            _wynagrodzenieZasadniczeWylaczenieUrlopu = WynagrodzenieZasadniczeWylaczenieUrlopu(element, skladnik);
            element.ZapisObliczen.Add($"Wynagrodzenie zasadnicze z wyłączenime urlopów: {_wynagrodzenieZasadniczeWylaczenieUrlopu}");


            Time iloscgodzinPracyTworczej = IloscGodzinPracyTworczej(element);
            element.ZapisObliczen.Add($"Ilość godzin pracy twórczej: {iloscgodzinPracyTworczej}");
            Currency wynagrodzenieZasadnicze = WynagrodzenieZasadnicze(element, skladnik);
            element.ZapisObliczen.Add($"Wynagrodzenie zasadnicze: {wynagrodzenieZasadnicze}");
            Time iloscgodzinPracy = IloscGodzinPracy(element, skladnik);
            element.ZapisObliczen.Add($"Ilość godzin pracy w miesiącu: {iloscgodzinPracy}");
            // Zero norm hours would make the ratio below divide by zero; this early exit also
            // leaves Podstawa2 to Podstawa4 unset.
            if (iloscgodzinPracy <= Time.Zero) return Currency.Zero;


            // R is base pay scaled by the share of creative hours: base 8000 with 40 creative
            // hours out of 160 norm hours gives 8000 * 40 / 160 = 2000.
            Currency wskaznikR = (Currency)((DoubleCy)wynagrodzenieZasadnicze * iloscgodzinPracyTworczej / iloscgodzinPracy);
            element.ZapisObliczen.Add($"Wyliczony wskaźnik R: {wskaznikR}");
            Currency limitWynagrodzenia = LimitWMiesiacu(element, skladnik);
            element.ZapisObliczen.Add($"Limit 85% z wynagrodzenia (Podstawa 2): {limitWynagrodzenia}");
            Currency limitNadgodzin = LimitNadgodzinyWMiesiacu(element, skladnik);
            element.ZapisObliczen.Add($"Limit 85% z nadgodzin i dodatku nocnego: {limitNadgodzin}");

            // The sum of both 85% limits is only logged; the checks below use the two parts
            // separately.
            Currency limitCalosc = limitWynagrodzenia + limitNadgodzin;
            element.ZapisObliczen.Add($"Limit 85% łącznie z wynagrodzenia i nadgodzin oraz dodatku nocnego: {limitCalosc}");
            Currency skladniki = ElementyBioraceUdzialSprawdzenieMinimalnej(element, skladnik);
            element.ZapisObliczen.Add($"Wartość elementów do weryfikacji minimalnego (cecha WliczajCr): {skladniki}");
            Currency minimalna = WynagrodzenieMinimalne(element, skladnik);
            element.ZapisObliczen.Add($"Wartość płacy minimalnej w miesiącu: {minimalna}");

            element.ZapisObliczen.Add("");

            element.ZapisObliczen.Add("Weryfikacja kwoty wynagrodzenia minimalnego");
            element.ZapisObliczen.Add("Weryfikuje: Wartość elementów do weryfikacji minimalnego (cecha WliczajCr) - Limit 85% z wynagrodzenia (Podstawa 2) >  Wartość płacy minimalnej w miesiącu");
            Currency minimalnaD;
            // Worked case: elements 9000, wage limit 5950, minimum 3000. Since 9000 - 5950 = 3050
            // exceeds 3000, the full wage limit 5950 is kept. With elements of 8000 the test
            // fails, and minimalnaD becomes 8000 - 3000 = 5000.
            if (skladniki - limitWynagrodzenia > minimalna)
            {
                element.ZapisObliczen.Add($"Weryfikuje: {skladniki} - {limitWynagrodzenia} >  {minimalna} jest większe ogranizenie biorę kwotę: limit 85% z wynagrodzenia (Podstawa 2) : {limitWynagrodzenia}");
                minimalnaD = limitWynagrodzenia;
            }
            else
            {
                minimalnaD = skladniki - minimalna;
                element.ZapisObliczen.Add($"Weryfikuje: {skladniki} - {limitWynagrodzenia} >  {minimalna} jest mniejsze od zera ogranizenie różnicy Wartość elementów do weryfikacji minimalnego (cecha WliczajCr) - Wartość płacy minimalnej w miesiącu : {skladniki} - {minimalna} = {minimalnaD}");
            }

            // Continuing the example, 5950 plus an overtime limit of 850 gives 6800.
            Currency licz = minimalnaD + limitNadgodzin;
            element.ZapisObliczen.Add($"Kwota do dalszej weryfikacji: kwota ograniczenia do minimalnej + Limit 85% z nadgodzin i dodatku nocnego: {minimalnaD} + {limitNadgodzin} = {licz} ");

            element.ZapisObliczen.Add("");

            element.ZapisObliczen.Add("Weryfikacja kwoty honorarium");

            element.ZapisObliczen.Add("Weryfikuje czy: Kwota z weryfikacji minimalnego plus Limit 85% z nadgodzinu i dodatek nocny > Wyliczony wskaźnik R");
            Currency wyniki;
            // Takes the smaller of licz and R; on a tie licz is taken, which is the same amount.
            // With licz 6800 and R 2000 the fee is 2000.
            if (licz > wskaznikR)
            {
                wyniki = wskaznikR;
                element.ZapisObliczen.Add($"Weryfikuje: {licz} > {wskaznikR} jest większe biorę Wyliczony wskaźnik R {wskaznikR} ");
            }
            else
            {
                wyniki = licz;
                element.ZapisObliczen.Add($"Weryfikuje: {licz} > {wskaznikR} jest mniejsze biorę Kwotę z weryfikacji minimalnego plus Limit 85% z  nadgodzinu i dodatek nocny {licz} ");
            }


            // Podstawa2 to Podstawa4 keep the intermediate sums on the component: base without
            // leave, leave pay, and base without leave plus overtime.
            skladnik.Podstawa2 = _wynagrodzenieZasadniczeWylaczenieUrlopu;
            skladnik.Podstawa3 = _wynagrodzenieZaUrlop;
            skladnik.Podstawa4 = _wynagrodzenieZasadniczeWylaczenieUrlopu + _wynagrodzenieNadgodziny;
            element.ZapisObliczen.Add($"Kwota honorarium autorskiego: {wyniki}");

            return wyniki;
        }

        public override Currency Wartosc(WypElement element, WypSkladnik skladnik)
        {
            // A zero or negative fee pays nothing.
            if (skladnik.Podstawa1 > decimal.Zero)
            {
                return (Currency)skladnik.Podstawa1;
            }
            return Currency.Zero;
        }

        public Currency WynagrodzenieZaUrlop(WypElement element, WypSkladnik skladnik)
        {
            // Sums, over every absence definition flagged NieWliczajCr, the value that
            // WartoscDlaNieobecnosci.WartoscCr gives that absence type for this employee.
            Row[] defNieobecnosci = KalendModule.GetInstance(element).DefNieobecnosci.CreateView().ToArray();
            Currency resultD = Currency.Zero;
            foreach (Row rd in defNieobecnosci.Where(x => x.Features.GetBool("NieWliczajCr")))
            {
                DefinicjaNieobecnosci def = (DefinicjaNieobecnosci)rd;
                WartoscDlaNieobecnosci wartoscDlaNieobecnosci = new WartoscDlaNieobecnosci(element.Pracownik, def);
                resultD += wartoscDlaNieobecnosci.WartoscCr(element, skladnik);
            }
            return resultD;
        }

        public Currency ElementyBioraceUdzialSprawdzenieMinimalnej(WypElement element, WypSkladnik skladnik)
        {
            Currency result = Currency.Zero;
            // Only this employee's payrolls dated in the calendar month of element.Data are
            // scanned. Every element whose definition has the WliczajCr feature adds its value,
            // whichever payroll it is on.
            SubTable<Wyplata> wyplaty = PlaceModule.GetInstance(element).Wyplaty.WgPracownik[element.Pracownik];
            foreach (Wyplata wyp in new SubTable(wyplaty, (FromTo)element.Data.ToYearMonth()).Cast<Wyplata>().ToList())
            {
                foreach (WypElement wypElement in wyp.ElementyWgKolejności)
                {
                    if (wypElement.Definicja.Features.GetBool("WliczajCr"))
                    {
                        result += wypElement.Wartosc;
                    }
                }
            }
            return result;
        }

        public Time IloscGodzinPracyTworczej(WypElement element)
        {
            TimeTrackingCopyRightModule module = TimeTrackingCopyRightModule.GetInstance(element.Pracownik);
            // Registrations are looked up for the month before element.Data, keyed by its first
            // day. Only the first one with status Rozliczony counts; without one the result is
            // zero hours.
            var regPrac = module.RejPracyTworczej.WgPracownikOkres[element.Pracownik, element.Data.AddMonths(-1).FirstDayMonth()];
            this.RejestracjaPracyTworczej = regPrac.FirstOrDefault(x => x.StatusWniosku == Enums.StatusWniosku.Rozliczony);
            return RejestracjaPracyTworczej?.IloscGodzinCr ?? Time.Zero;
        }
        /// <summary>
        /// Counts the days of skladnik.Okres per employment fraction: a 30-day period with 10 days
        /// at 1/2 and 20 days full-time gives {1/2: 10, 1: 20}.
        /// </summary>
        public Dictionary<Fraction, int> Proporcja(WypElement element, WypSkladnik skladnik)
        {
            //słownik przechowuje informacje (etat, ilość wystąpień) dla wyliczania wynagrodzenia minimalnego
            Dictionary<Fraction, int> result = new Dictionary<Fraction, int>();
            foreach (Date date in skladnik.Okres)
            {
                Fraction etat = element.Pracownik[date].Etat.Wymiar;
                if (!result.ContainsKey(etat))
                {
                    result.Add(etat, 1);
                }
                else
                {
                    result[etat]++;
                }
            }
            return result;
        }

        public Currency WynagrodzenieMinimalne(WypElement element, WypSkladnik skladnik)
        {
            // The minimum wage valid on element.Data, later scaled by the employment fractions.
            Currency minimalna = new Currency(PlaceModule.GetInstance(element).Config.Wynagrodzenia.Najniższe[element.Data]);
            DoubleCy wyniki = DoubleCy.Zero;
            int ilosc = 0;
            // Day-weighted average: with a minimum of 4000 and the counts above, (0.5 * 4000 * 10
            // + 1 * 4000 * 20) / 30 = 3333.33.
            foreach (KeyValuePair<Fraction, int> kvp in this.Proporcja(element, skladnik))
            {
                wyniki += (double)kvp.Key * minimalna * kvp.Value;
                ilosc += kvp.Value;
            }
            return (Currency)(wyniki / ilosc);
        }

        public Time IloscGodzinPracy(WypElement element, WypSkladnik skladnik)
        {

            // Norm working hours of the employee over the component period; this is the
            // denominator of R.
            return Pracownik.Czasy.Norma(skladnik.Okres).Czas;
        }

        public List<WypElement> WypElementWgGuid(WypElement element, WypSkladnik skladnik, List<Guid> guids)
        {
            List<WypElement> wyniki = new List<WypElement>();
            // Uses this employee's payrolls in the month of element.Data. Results are grouped by
            // the order of guids, then by payroll, then by element order.
            List<Wyplata> wyplaty = new SubTable(PlaceModule.GetInstance(element).Wyplaty.WgPracownik[element.Pracownik], (FromTo)element.Data.ToYearMonth()).Cast<Wyplata>().ToList();
            foreach (Guid g in guids)
            {
                foreach (Wyplata w in wyplaty)
                {
                    foreach (WypElement wypElement in w.ElementyWgKolejności)
                    {
                        if (wypElement.Definicja.Guid == g)
                        {
                            wyniki.Add(wypElement);
                        }
                    }
                }
            }
            return wyniki;
        }
        public Currency WynagrodzenieZasadnicze(WypElement element, WypSkladnik skladnik)
        {
            // The hourly grade rate at the end of the element's period times the norm hours of the
            // component period.
            return (Currency)(StawkaZaszeregowaniaNorm1h(element.Okres.To) * Pracownik.Czasy.Norma(skladnik.Okres).Czas);
        }
        public Currency WynagrodzenieZasadniczeWylaczenieUrlopu(WypElement element, WypSkladnik skladnik)
        {
            // Only elements of this single definition count as base pay.
            Guid zasadnicze1 = new Guid("00000000-0007-0002-0002-000000000000");
            var l = new List<Guid> { zasadnicze1 };

            List<WypElement> lista = [];
            lista.AddRange(WypElementWgGuid(element, skladnik, l));

            decimal _zasadnicza = 0.0m;

            foreach (WypElement el in lista)
            {
                _zasadnicza += el.Wartosc;
            }

            // Leave pay is computed only while the field is still zero. Because Honorarium resets
            // the field first, each run recomputes it, and a leave sum of zero is recomputed on
            // every call.
            if (_wynagrodzenieZaUrlop == Currency.Zero) _wynagrodzenieZaUrlop = WynagrodzenieZaUrlop(element, skladnik);
            return (Currency)_zasadnicza - _wynagrodzenieZaUrlop;
        }

        public Currency WynagrodzenieNadgodziny(WypElement element, WypSkladnik skladnik)
        {
            Guid nadg102 = new Guid("95c422fa-4a20-4b86-909e-ee919fd452c4");
            Guid nadg100 = new Guid("48bd70ce-d0c4-46ed-a08b-1ac26f8578a0");
            Guid nadg150 = new Guid("fc5a32ff-922f-42ae-85d4-1b3161b5feee");
            Guid nadg202 = new Guid("e92cbb05-60be-40c5-a14c-916a75a7841f");
            Guid nadg200 = new Guid("60084c81-8926-4dfb-a666-f9f8f01eba5f");
            Guid nadgsw = new Guid("fcb8e693-0065-4348-88e9-1b81d9b1590f");
            Guid nadgswn = new Guid("948c3625-0899-47b7-8b78-f5c76a4155b9");
            Guid nadgsw50 = new Guid("f01c4b48-df91-4ae8-b28e-3bedf553e6da");
            // The values of all elements whose definition is in this list are summed as overtime
            // pay, across the employee's payrolls for the month.
            var l = new List<Guid> { nadg200, nadgsw, nadgswn, nadgsw50, nadg102, nadg100, nadg150, nadg202 };

            List<WypElement> lista = [];
            lista.AddRange(WypElementWgGuid(element, skladnik, l));

            decimal suma = 0.0m;

            foreach (WypElement el in lista)
            {
                suma += el.Wartosc;
            }
            return (Currency)suma;
        }

        public Currency LimitWMiesiacu(WypElement element, WypSkladnik skladnik)
        {
            // Reads the field set earlier in Honorarium instead of recomputing base pay.
            return _wynagrodzenieZasadniczeWylaczenieUrlopu * new Percent(85, 100);
        }

        public Currency LimitNadgodzinyWMiesiacu(WypElement element, WypSkladnik skladnik)
        {
            // Likewise reads the overtime sum stored by Honorarium, so it must run after that
            // assignment.
            return _wynagrodzenieNadgodziny * new Percent(85, 100);
        }


    }
}
