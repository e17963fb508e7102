/*
 * Twelve constellations numbered 1 to 12 in zodiac order, starting with Aries as 1.
 */
using UnityEngine;

public class CLBMEnum
{
    public enum Constellation
    {
        Aries=1,
        Taurus=2,
        Gemini=3,
        Cancer=4,
        Leo=5,
        Virgo=6,
        Libra=7,
        Scorpio=8,
        Sagittarius=9,
        Capricornus=10,
        Aquarius=11,
        Pisces=12
    }
}
