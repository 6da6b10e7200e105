/// <summary>
/// Character.horoscopeNumber; the names become horoscopeText, which is shown to the player.
/// </summary>
public enum Horoscope
{
	Aries = 0,
	Taurus = 1,
	Gemini = 2,
	Cancer = 3,
	Leo = 4,
	Virgo = 5,
	Libra = 6,
	Scorpio = 7,
	Sagittarius = 8,
	Capricorn = 9,
	Aquarius = 10,
	Pisces = 11
}
