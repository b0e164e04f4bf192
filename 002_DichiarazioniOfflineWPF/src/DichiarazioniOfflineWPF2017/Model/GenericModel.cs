/*
 * Serializable model root that adds nothing of its own to BaseNotification.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class GenericModel : BaseNotification
    {
    }
}
