/*
 * Reads key=value settings from a Resources text asset named "config" and exposes them as public
 * fields on one lazily created instance. getMyConfig builds that instance on its first call. The
 * private constructor splits the asset into lines, skips blank lines and lines starting with "#",
 * and assigns the keys it recognizes, parsing flag values through MyUtil.BoolValue. Keys that
 * never appear leave their field at its default, null or false, and a key that appears twice keeps
 * its last value.
 */
using System.Collections.Generic;

using UnityEngine;

class MyConfig
{
    static MyConfig singleton;

    private MyConfig()
    {
        TextAsset text = (TextAsset)Resources.Load("config", typeof(TextAsset));
        // Splitting on '\n' alone leaves a trailing '\r' on CRLF lines; the Trim below removes it.
        List<string> myLines = new List<string>(text.text.Split('\n'));
        foreach (string rawline in myLines)
        {
            string line = rawline.Trim();
            if (!line.StartsWith("#") && !"".Equals(line))
            {
                // Every '=' splits, and only the first two pieces are used, so "SERVICE_URL=a=b"
                // stores "a". Key and value are not trimmed separately, so "KEY = v" yields the
                // key "KEY " and matches nothing.
                List<string> keyValue = new List<string>(line.Split('='));
                // Lines without any '=' are ignored.
                if (keyValue.Count >= 2)
                {
                    string key = keyValue[0];
                    string val = keyValue[1];
                    if ("SERVICE_URL".Equals(key))
                    {
                        SERVICE_URL = val;
                    }
                    else if ("DO_CHECK_SSL_CERTIFIACTE".Equals(key))
                    {
                        DO_CHECK_SSL_CERTIFIACTE = MyUtil.BoolValue(val);
                    }
                    else if ("APP_app_name".Equals(key))
                    {
                        APP_app_name = val;
                    }
                    else if ("APP_app_version".Equals(key))
                    {
                        APP_app_version = val;
                    }
                    else if ("APP_app_key".Equals(key))
                    {
                        APP_app_key = val;
                    }
                    else if ("SHOW_SOLUTION_BUTTON".Equals(key))
                    {
                        SHOW_SOLUTION_BUTTON = MyUtil.BoolValue(val);
                    }
                    else if ("SHOW_TRACE_TEXT".Equals(key))
                    {
                        SHOW_TRACE_TEXT = MyUtil.BoolValue(val);
                    }
                    else if ("APP_LANGUAGE".Equals(key))
                    {
                        APP_LANGUAGE = val;
                    }
                }
            }

        }
    }

    public static MyConfig getMyConfig()
    {
        if (singleton == null)
        {
            singleton = new MyConfig();
        }
        return singleton;
    }

    public string SERVICE_URL;

    public bool DO_CHECK_SSL_CERTIFIACTE;

    public string APP_app_name;

    public string APP_app_version;

    public string APP_app_key;

    public bool SHOW_SOLUTION_BUTTON;

    public bool SHOW_TRACE_TEXT;

    public string APP_LANGUAGE;
}
