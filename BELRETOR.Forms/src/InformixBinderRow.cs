using System;

namespace BELRETOR.Forms
{
    /// <summary>
    /// Особая привязка шаблона к таблицам Informix (Template.SpecilaBinds)
    /// </summary>
    [Serializable]
    public class InformixBinderRow
    {
    }
}
