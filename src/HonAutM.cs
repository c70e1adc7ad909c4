/*
 * Fills a component with the negated total of the elements on the same payroll that belong to one
 * fixed definition. Podstawa sums them and stores minus the sum in Podstawa1, and Wartosc returns
 * Podstawa1 unchanged.
 */
using Soneta.Place;
using Soneta.Types;

namespace dorbenor.timetracking;

public class HonAutM : AlgorytmBase
{
    public HonAutM(Soneta.Kadry.Pracownik pracownik) : base(pracownik) { }

    public copyright.Model.RejestracjaPracyTworczej RejestracjaPracyTworczej { get; set; }

    public override void Podstawa(WypElement element, WypSkladnik skladnik)
    {
        decimal suma = WypElementWgGuid(element, skladnik, new Guid("5b6be17c-d5b9-4993-b655-7567ac595135")).Sum(x => x.Wartosc);
        // A zero or negative sum leaves Podstawa1 as it was.
        if (suma > decimal.Zero) skladnik.Podstawa1 = suma * decimal.MinusOne;
    }

    public List<WypElement> WypElementWgGuid(WypElement element, WypSkladnik skladnik, Guid guid)
    {
        List<WypElement> wyniki = [];
        foreach (var wypElement in element.Wyplata.ElementyWgKolejności.Cast<WypElement>())
        {
            if (wypElement.Definicja.Guid == guid)
            {
                wyniki.Add(wypElement);
            }
        }
        return wyniki;
    }

    public override Currency Wartosc(WypElement element, WypSkladnik skladnik)
    {
        return (Currency)skladnik.Podstawa1;
    }



}
