using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's journal: localized lines of what happened, newest last.
/// </summary>
public class JournalInfo : MonoBehaviour
{
    private List<string> journal = new List<string>();

    public List<string> Journal
    {
        get { return journal; }
    }

    public void AddJournalInfo(string key, string[] args)
    {
        journal.Add(string.Format(LocalizationManager.instance.GetLocalizedValue(key), args));
    }
}
