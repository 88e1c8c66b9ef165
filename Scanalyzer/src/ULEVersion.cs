/*
 * Names the two ULE versions the program distinguishes.
 */
namespace Scanalyzer
{
    public enum ULEVersion { ULEVersion1, ULEVersion2 };
}
