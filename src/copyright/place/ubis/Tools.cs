/*
 * Computes an employee's hourly grading rate for a date from the job grading valid that day.
 * Minimum-wage gradings are delegated to the payroll algorithms, and monthly or owner amounts are
 * divided by the month's working-time norm in a private helper.
 */
using Soneta.Place;
using Soneta.Types;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Business;

namespace dorbenor.timetracking.copyright.place.ubis
{
    public class Tools
    {

        /// <summary>
        /// Stawka zaszeregowania godzinowa pracownika
        /// </summary>
        public static DoubleCy StawkaZaszeregowania1h(Pracownik pracownik, Date data, bool normatywna = false)
        {
            // The history record for the date supplies both the grading and, for owners, the ZUS
            // base reduction setting.
            PracHistoria prh = pracownik[data];
            Zaszeregowanie zasz = prh.Etat.Zaszeregowanie;

            // The stored amount is ignored here, and the normative flag is passed on.
            if (zasz.TypStawki == TypStawkiZaszeregowania.WMinimalnym)
                return AlgorytmyPłacowe.NajniższeWynagrodzenie1h(pracownik, data, normatywna);


            Currency stawka = zasz.AktualnaStawka(data);
            switch (zasz.RodzajStawki)
            {
                case RodzajStawkiZaszeregowania.Godzinowa:
                    return stawka;
                case RodzajStawkiZaszeregowania.Miesięczna:
                    return StawkaNaGodzinę(pracownik, prh, zasz, stawka, data, normatywna);
                case RodzajStawkiZaszeregowania.Właściciel:
                    // An owner with no amount set falls back to the configured minimum declared
                    // income for the date. The reduced-base variant is used whenever any ZUS base
                    // reduction applies.
                    if (stawka == 0)
                    {
                        PlaceModule placeModule = PlaceModule.GetInstance(pracownik);
                        if (prh.Wlasciciel.RodzajObnizeniaPodstawyZUS == RodzajeObnizeniaPodstawZUS.Brak)
                            stawka = placeModule.Config.Wynagrodzenia.MinimalnyDochódDeklarowany[data];
                        else
                            stawka = placeModule.Config.Wynagrodzenia.MinimalnyDochódRozpDział[data];
                    }
                    return StawkaNaGodzinę(pracownik, prh, zasz, stawka, data, normatywna);
                default:
                    throw new UnexpectedValueException(zasz, "RodzajStawki");
            }

        }

        /// <summary>
        /// Przelicza stawkę miesięczną na godzinową według normy czasu pracy w miesiącu
        /// </summary>
        private static DoubleCy StawkaNaGodzinę(Pracownik pracownik, PracHistoria prh, Zaszeregowanie zasz, Currency stawka, Date data, bool normatywna)
        {
            YearMonth miesiac = new YearMonth(data);
            // With the normative flag, the norm comes only from the grading's working fraction and
            // the calendar's daily norm. Otherwise it comes from the employee's plan calculator.
            // For example, 5000 over a 160-hour norm gives 31.25 per hour.
            Time norma = normatywna
                ? KalkulatorKodeksowy.NormaWym(zasz.Wymiar, prh.Etat.Kalendarz.NormaDobowa, miesiac).Czas
                : ((KalkulatorPlanuBase)pracownik.Czasy.KalkPlanu).NormaKodeksowaWym(zasz.Wymiar, prh.Etat.Kalendarz.NormaDobowa, miesiac).Czas;
            return stawka / norma;
        }


    }
}
