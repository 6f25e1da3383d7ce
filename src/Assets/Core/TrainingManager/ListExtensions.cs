using System.Collections.Generic;

namespace TrainingManager
{
	/// <summary>
	/// Altas y bajas en las listas de la plantilla del ejercicio sin elementos nulos ni repetidos.
	/// </summary>
	public static class ListExtensions
	{
		/// <summary>
		/// Añade el elemento si no es nulo y la lista aún no lo contiene
		/// </summary>
		/// <returns>true si se ha añadido</returns>
		public static bool AddWithCheck<T>( this List<T> list , T item )
		{
			if ( list == null || item == null || list.Contains( item ) )
			{
				return false;
			}

			list.Add( item );
			return true;
		}

		/// <summary>
		/// Elimina el elemento si la lista lo contiene
		/// </summary>
		/// <returns>true si se ha eliminado</returns>
		public static bool RemoveWithCheck<T>( this List<T> list , T item )
		{
			if ( list == null || item == null )
			{
				return false;
			}

			return list.Remove( item );
		}
	}
}
