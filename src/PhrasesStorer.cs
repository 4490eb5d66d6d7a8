/*
 * Supplies random share phrases from two text resources whose first line holds the number of
 * phrases that follow. PreparePhrases reads and keeps those counts; each Get call reloads its
 * resource, draws an index up to the stored count and returns that line, the long one with an app
 * phrase appended. The instance registers itself in SM on Awake so other code can reach it.
 */
using System.IO;
using UnityEngine;

public class PhrasesStorer : MonoBehaviour
{
    int shortPhrasesCount = 0;
    int longPhrasesCount = 0;

    TextAsset phrasesdata;
	StringReader reader;

    void Awake()
    {
        SM.PhrasesStoreScript = this;
    }

    public void PreparePhrases()
    {
        // Counts are read only while still zero, so repeat calls cost nothing after success, and a
        // first line that fails to parse leaves zero and is retried on the next call.
        if (shortPhrasesCount == 0)
        {
            phrasesdata = (TextAsset)Resources.Load(Constansts.ShortPhrasesFile, typeof(TextAsset));
            reader = new StringReader(phrasesdata.text);
            if (reader == null)
                DebugDisplay.DisplayText(Constansts.ShortPhrasesFile + ".txt not found or not readable", Color.red, 2f);
            else
            {
                string strLine = reader.ReadLine();
                if (!int.TryParse(strLine, out shortPhrasesCount))
                    DebugDisplay.DisplayText(Constansts.ShortPhrasesFile + ".txt: first line Not int", Color.red, 2f);
            }
        }

        if (longPhrasesCount == 0)
        {
            phrasesdata = (TextAsset)Resources.Load(Constansts.LongPhrasesFile, typeof(TextAsset));
            reader = new StringReader(phrasesdata.text);
            if (reader == null)
                DebugDisplay.DisplayText(Constansts.LongPhrasesFile + ".txt not found or not readable", Color.red, 2f);
            else
            {
                string strLine = reader.ReadLine();
                if (!int.TryParse(strLine, out longPhrasesCount))
                    DebugDisplay.DisplayText(Constansts.LongPhrasesFile + ".txt: first line Not int", Color.red, 2f);
            }
        }
    }

    public string GetShortPhrase()
    {
        string resultPhrase = string.Empty;

        phrasesdata = (TextAsset)Resources.Load(Constansts.ShortPhrasesFile, typeof(TextAsset));
        reader = new StringReader(phrasesdata.text);
        if (reader == null)
            DebugDisplay.DisplayText(Constansts.ShortPhrasesFile + ".txt not found or not readable", Color.red, 2f);
        else
        {
            // Line 0 of the file is the count, so phrases start at line 1. Random.Range with ints
            // excludes the upper bound, so count + 1 is passed: a count of 5 gives an index from 1 to 5.
            int rangomInd = Random.Range(1, shortPhrasesCount + 1);
            string strLine;
            for (int i = 0; i <= rangomInd; i++)
            {
                strLine = reader.ReadLine();
                if (strLine == null)
                    return resultPhrase;
                resultPhrase = strLine;
            }
        }
        return resultPhrase;
    }

    public string GetLongPhrase()
    {
        string resultPhrase = string.Empty;

        phrasesdata = (TextAsset)Resources.Load(Constansts.LongPhrasesFile, typeof(TextAsset));
        reader = new StringReader(phrasesdata.text);
        if (reader == null)
            DebugDisplay.DisplayText(Constansts.LongPhrasesFile + ".txt not found or not readable", Color.red, 2f);
        else
        {
            int rangomInd = Random.Range(1, longPhrasesCount + 1);
            string strLine;
            for (int i = 0; i <= rangomInd; i++)
            {
                strLine = reader.ReadLine();
                if (strLine == null)
                    return resultPhrase;
                resultPhrase = strLine;
            }
        }

        // When the loop reaches the drawn index, Constansts.GetAppPhrase is appended; an early end
        // of text returns inside the loop without that suffix.
        return resultPhrase + Constansts.GetAppPhrase;
    }
}
