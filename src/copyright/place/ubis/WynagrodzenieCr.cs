/*
 * Fills payroll components for creative-work pay from the hourly grading rate at the period's last
 * day. The honorarium variant multiplies that rate by the period's working-time norm. The other
 * three use hours summed from authorized creative-work records. WyliczWynagrodzenie50 and
 * WyliczWynagrodzenie26_50 have complementary age and PIT-26 conditions, so at most one of them
 * gets a non-zero base. The minus variant yields the negated amount.
 */
using System;
using System.Linq;
using dorbenor.timetracking.copyright.Model;
using Soneta.Kadry;
using Soneta.Place;
using Soneta.Types;
using Soneta.Tools;
using Soneta.Business;

namespace dorbenor.timetracking.copyright.place.ubis
{
    public class WynagrodzenieCr
    {
        /// <summary>
        /// Wylicza kwotę dla umów honorarium.
        /// </summary>
        /// <param name="skladnik"></param>
        /// <param name="element"></param>
        public static void WyliczWynagrodzenieHonorarium(ref WypSkladnik skladnik, WypElement element)
        {
            // For example, 30 per hour over a 160-hour norm gives a base of 4800.00.
            var stawka = Tools.StawkaZaszeregowania1h(element.Pracownik, element.Okres.To) * element.Pracownik.Czasy.Norma(element.Okres).Czas;
            skladnik.Podstawa1 = DoubleCy.Round((DoubleCy)stawka, 2);
            skladnik.Czas = element.Pracownik.Czasy.Norma(element.Okres).Czas;
        }

        /// <summary>
        /// Wylicza kwotę dla obligatoryjnego zwolnienia 50% przychodu z prawa autorskiego.
        /// </summary>
        /// <param name="skladnik"></param>
        /// <param name="element"></param>
        public static void WyliczWynagrodzenie50(ref WypSkladnik skladnik, WypElement element)
        {
            var godziny = IloscGodzinProcesCp(element.Pracownik, element.Okres);
            var stawka = Tools.StawkaZaszeregowania1h(element.Pracownik, element.Okres.To);
            var przychod = DoubleCy.Round(godziny * stawka, 2);

            // Age uses the birth date from the history record at the period start, measured on the
            // payout date rather than the period end.
            DateTime dataUrodzenia = (DateTime)element.Pracownik[element.Okres.From].Urodzony.Data;
            DateTime dataWyplaty = (DateTime)element.Wyplata.Data;
            if (Age(dataUrodzenia, dataWyplaty) >= 26 || element.PracHistoria.Podatki.Pit26 == NaliczajPit26.Nie)
            {
                skladnik.Podstawa1 = przychod < 0 ? DoubleCy.Zero : przychod;
                skladnik.Czas = godziny;
            }
            else
            {
                // Only the base is zeroed on this branch, and Czas keeps whatever value it had.
                skladnik.Podstawa1 = DoubleCy.Zero;
            }
        }


        public static void WyliczWynagrodzenie26_50(ref WypSkladnik skladnik, WypElement element)
        {
            var godziny = IloscGodzinProcesCp(element.Pracownik, element.Okres);
            var stawka = Tools.StawkaZaszeregowania1h(element.Pracownik, element.Okres.To);
            var przychod = godziny * stawka;
            DateTime dataUrodzenia = (DateTime)element.Pracownik[element.Okres.From].Urodzony.Data;
            DateTime dataWyplaty = (DateTime)element.Wyplata.Data;

            // This condition is the exact negation of the one in WyliczWynagrodzenie50.
            if (Age(dataUrodzenia, dataWyplaty) < 26 && element.PracHistoria.Podatki.Pit26 != NaliczajPit26.Nie)
            {
                skladnik.Podstawa1 = przychod < 0 ? DoubleCy.Zero : przychod;
                skladnik.Czas = godziny;
            } else
            {
                skladnik.Podstawa1 = DoubleCy.Zero;
            }
        }

        /// <summary>
        /// Counts full years between two dates, and returns 0 when the later year is not after the
        /// birth year.
        /// </summary>
        private static int Age(DateTime birthDate, DateTime laterDate)
        {
            int years = laterDate.Year - birthDate.Year;

            // A birthday not yet reached in the later year removes one year. For example, someone
            // born on 15 June and paid on 14 June, 26 calendar years later, gives 26 - 1 = 25.
            if (years > 0)
                years -= Convert.ToInt32(laterDate.Date < birthDate.Date.AddYears(years));
            else
                years = 0;

            return years;
        }

        /// <summary>
        /// Wylicza kwotę dla zwolnienia 50%, w ujemnym miesiącu stazu pracy, przychodu z prawa autorskiego.
        /// </summary>
        /// <param name="skladnik"></param>
        /// <param name="element"></param>
        public static void WyliczWynagrodzenie50Minus(ref WypSkladnik skladnik, WypElement element)
        {
            var godziny = IloscGodzinProcesCp(element.Pracownik, element.Okres);
            var stawka = Tools.StawkaZaszeregowania1h(element.Pracownik, element.Okres.To);
            // The rounded income is negated and then clamped to zero or below. For example, 10
            // hours at 40 per hour gives -400.00.
            var przychod = DoubleCy.Round(godziny * stawka, 2) * -1;
            var podstawa = przychod > 0 ? DoubleCy.Zero : przychod;

            skladnik.Podstawa1 = new DoubleCy(Math.Round(podstawa.Value, 2));
            skladnik.Czas = godziny;
        }

        #region HELPERS

        private static Time IloscGodzinProcesCp(Pracownik pracownik, FromTo okres)
        {
            // Reads only authorized records from the index keyed by employee and period start.
            FieldCondition.Equal equal = new FieldCondition.Equal("StatusWniosku", Enums.StatusWniosku.Authorized);
            var prc = StaticsTimeTrackingCopyRightModule.GetTimeTrackingCopyRight(pracownik.Session).RejPracyTworczej.WgPracownikOkres[pracownik, okres.From][equal].ToArray();
            int ilosc = 0;

            foreach (var itemPrc in prc)
            {
                foreach (var itemPos in itemPrc.PozycjaPracyTworczej)
                {
                    // Each day of each record's period adds that position's Dzien value for the
                    // day of the month. Days outside the employee's job period are skipped, and
                    // the total becomes whole hours.
                    foreach (Date date in itemPrc.Okres.ToFromTo())
                    {
                        if (pracownik[date].Etat.Okres.Contains(date))
                        {
                            ilosc += itemPos.GetPropertyValue($"Dzien{date.Day}");
                        }
                    }
                }
            }
            return new Time(ilosc, 0);
        }

        #endregion
    }
}
