/*
 * Left-pads a number's decimal text with zeros to keta characters; StepDegits(7, 3) gives "007".
 */
using UnityEngine;
using System;

public class NumberUtil
{
    public static string StepDegits(int number, int keta)
    {
        string priceString = Convert.ToString(number);
        while (priceString.Length < keta)
        {
            priceString = "0" + priceString;
        }
        return priceString;
    }
}
