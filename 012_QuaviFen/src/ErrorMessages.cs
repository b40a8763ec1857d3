using System.Collections.Generic;

namespace QuaviFen
{
    /// <summary>
    /// Liste des messages d'erreur de validation d'une entité
    /// </summary>
    public class ErrorMessages : List<string>
    {
        public bool HasError { get { return Count > 0; } }

        public void CopyFrom(ErrorMessages other)
        {
            Clear();
            if (other != null) AddRange(other);
        }
    }
}
