/*
 * Chooses the game's language. A value saved in PlayerPrefs wins; otherwise, once Steam is
 * initialised, the Steam game language is mapped to the Language enum and saved. SetLanguage
 * changes the current language without saving it, and RefreshAllTxtTranslations pushes the current
 * text to every active TextLocaliserUI.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class TranslationManager : MonoBehaviour
{
    public static TranslationManager Instance;
    public Language language;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }

        // Reading the saved language here sets it before any Start runs, without waiting for
        // Steam.
        if (PlayerPrefs.HasKey("language"))
        {
            language = (Language)PlayerPrefs.GetInt("language");
        }

    }

    /// <summary>
    /// Polls once per frame until SteamManager reports it is initialised, because the Steam
    /// language query needs the API ready. If Steam never initialises, no language is picked and
    /// the field keeps its Awake or Inspector value.
    /// </summary>
    IEnumerator Start()
    {
        while (!SteamManager.Initialized)
        {
            yield return null;
        }

        PickLanguage();

        yield return null;
    }

    private void PickLanguage()
    {
        // A saved choice is reapplied, and nothing is written back.
        if (PlayerPrefs.HasKey("language"))
        {
            language = (Language)PlayerPrefs.GetInt("language");
            return;
        }
        else
        {
            // Any Steam language name not matched below falls back to EN.
            string lang = SteamApps.GetCurrentGameLanguage();
            switch (lang)
            {
                case "english":
                    language = Language.EN;
                    break;
                case "polish":
                    language = Language.PL;
                    break;
                case "portuguese":
                    language = Language.PT;
                    break;
                case "brazilian":
                    language = Language.PT_BR;
                    break;
                case "spanish":
                    language = Language.ES;
                    break;
                case "latam":
                    language = Language.ES_LATAM;
                    break;
                case "german":
                    language = Language.DE;
                    break;
                case "italian":
                    language = Language.IT;
                    break;
                case "french":
                    language = Language.FR;
                    break;
                case "schinese":
                    language = Language.ZH;
                    break;
                case "tchinese":
                    language = Language.ZH_TW;
                    break;
                case "japanese":
                    language = Language.JP;
                    break;
                case "korean":
                    language = Language.KO;
                    break;

                default:
                    language = Language.EN;
                    break;
            }
        }

        // Only a Steam-derived choice reaches this line; once saved, later launches read the
        // language from PlayerPrefs instead.
        PlayerPrefs.SetInt("language", (int)language);
    }

    public void SetLanguage(int index)
    {
        // Casts the index directly to Language; the value is not written to PlayerPrefs here and
        // texts are not refreshed.
        language = (Language)index;
    }

    public void RefreshAllTxtTranslations()
    {
        // Finds only active, loaded TextLocaliserUI objects; inactive ones pick up the new text in
        // OnEnable when they are shown.
        TextLocaliserUI[] textLocalisers = FindObjectsOfType<TextLocaliserUI>();

        foreach (TextLocaliserUI textTranslator in textLocalisers)
        {
            textTranslator.Refresh();
        }


    }


}
