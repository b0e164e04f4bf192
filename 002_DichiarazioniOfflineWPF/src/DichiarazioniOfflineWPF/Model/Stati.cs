/*
 * A lookup type that adds no members of its own to BaseLookup.
 */
using System;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class Stati : BaseLookup
    {
    }
}
