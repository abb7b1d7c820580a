// Stand-in for the maker's gtc / aldenor library (aldenor.Language): the program's languages, named by country code.
namespace aldenor.Language
{
    public enum eAldenorLanguage { DE, EN }
}
