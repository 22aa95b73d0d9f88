using System;

[Serializable]
public class JaggleSettings
{
    /// <summary>
    /// Starts true, so a new instance reports AlwaysAsk as true until the setter changes it.
    /// </summary>
    private bool alwaysAsk = true;
    private string language = "English";

    public bool AlwaysAsk
    {
        get
        {
            return this.alwaysAsk;
        }
        set
        {
            this.alwaysAsk = value;
        }
    }

    public string Language
    {
        get
        {
            return this.language;
        }
        set
        {
            // Stores any string, null included, without checking it.
            this.language = value;
        }
    }
}
