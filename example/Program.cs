// Does the host's part on the stand-in of stubs/. It runs the plug-in's algorithms on the
// example's data in the host's order, the fee's value stored before its deduction reads it, and
// prints what they computed.
using dorbenor.timetracking;
using dorbenor.timetracking.copyright.place.ubis;
using Soneta.Place;

Przyklad przyklad = new();
Drukuj("HonAut", Przyklad.Licz(new HonAut(przyklad.Pracownik), przyklad.Honorarium), przyklad.Honorarium.Wartosc);
Drukuj("HonAutM", Przyklad.Licz(new HonAutM(przyklad.Pracownik), przyklad.Potracenie), przyklad.Potracenie.Wartosc);
Drukuj("WyliczWynagrodzenieHonorarium", Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenieHonorarium, przyklad.Tworcze));
Drukuj("WyliczWynagrodzenie50", Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenie50, przyklad.Tworcze));
Drukuj("WyliczWynagrodzenie26_50", Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenie26_50, przyklad.Tworcze));
Drukuj("WyliczWynagrodzenie50Minus", Przyklad.Licz(WynagrodzenieCr.WyliczWynagrodzenie50Minus, przyklad.Tworcze));
Console.WriteLine();
Console.WriteLine("ZapisObliczen HonAut:");
przyklad.Honorarium.ZapisObliczen.ForEach(Console.WriteLine);

static void Drukuj(string nazwa, WypSkladnik s, object wartosc = null) =>
    Console.WriteLine($"{nazwa}: Czas {s.Czas}, Podstawa1 {s.Podstawa1}, Podstawa2 {s.Podstawa2}, Podstawa3 {s.Podstawa3}, Podstawa4 {s.Podstawa4}{(wartosc == null ? "" : $", Wartosc {wartosc}")}");
