/*
 * Serializable language codes, with EN as the zero default.
 */
using System;

[Serializable]
public enum Language
{
    EN,
    PL,
    PT,
    PT_BR,
    ES,
    ES_LATAM,
    DE,
    IT,
    FR,
    ZH,
    ZH_TW,
    JP,
    KO
}
