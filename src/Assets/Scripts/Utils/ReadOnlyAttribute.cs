using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Атрибут, делающий параметры инспектора доступными только для чтения
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
