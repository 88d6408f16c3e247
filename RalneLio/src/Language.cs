/*
 * Enumerates the three display languages accepted by weather lookups and parsing.
 */
namespace RalneLio;

public enum Language
{
    ZH_CN,
    EN,
    ZH_TW,
}
