/*
 * Reads the character id from a server dictionary into charId.
 */
using UnityEngine;
using System.Collections;
using Mobage;

public class ProfileData
{
    public int charId;

    public void ParseData(IDictionary data)
    {
        charId = System.Convert.ToInt32(data["char_id"]);
    }
}
