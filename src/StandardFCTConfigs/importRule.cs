/*
 * Declares three importRule values: addOrFail, addOrSkip and addOrReplace.
 */
using System.IO.Ports;

namespace StandardFCTConfigs
{
    public enum importRule
    {
        addOrFail,
        addOrSkip,
        addOrReplace
    }
}
