/*
 * Validates a numeric code whose last digit is a check digit over the preceding digits, returning
 * the code when the digit matches and an empty string when it does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brirodor.Core.Utils
{
    public static class CheckDigit
    {
        public static string CheckPackLastNumber(string number)
        {
            var numberStart = number.Substring(0, (number.Length - 1));

            var checkNumber = ParseInt32(number[number.Length - 1]).ToString();

            var oddList = new List<int>();
            var evenList = new List<int>();

            for (var i = 0; i < numberStart.Length; i++)
            {
                if (i % 2 != 0)
                {
                    evenList.Add(ParseInt32(numberStart[i]));
                }
                else
                {
                    oddList.Add(ParseInt32(numberStart[i]));
                }
            }

            // Digits at even indexes weigh 3 and those at odd indexes weigh 1, plus 1: for
            // 12345679 the start 1234567 gives (16*3+12+1)%10 = 1 and a check of 9, so the input
            // is returned.
            var remainder = (((oddList.Sum(oddItem => oddItem)) * 3) + (evenList.Sum(evenItem => evenItem)) + 1) % 10;
            var calcCheckDigit = (10 - remainder) % 10;

            if (calcCheckDigit == 10)
                calcCheckDigit = 0;

            if (checkNumber == calcCheckDigit.ToString())
            {
                return numberStart + calcCheckDigit.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        public static int ParseInt32(this char value)
        {
            // Maps '0' through '9' to 0-9 and throws for any other character, so non-digit input
            // fails the whole check.
            int number = value - '0';
            if (number < 0 || number > 9)
                throw new ArgumentOutOfRangeException("value");
            return number;
        }
    }
    
}
