/*
 * Equality and matching helpers. AreEqual rejects mismatched nulls, DBNull values and runtime
 * types, then hands byte arrays to BytesAreEqual and compares everything else by its ToString
 * text. The footprint methods compare method signatures by return type and, position by position,
 * each parameter's type and direction flags. IsHttpUrl checks only for an http or https scheme
 * prefix.
 */
using System;
using System.Reflection;

namespace Renraro
{
    public static class PCompare
    {
        /// <summary>
        /// The 'good' way to compare objects.
        /// </summary>
        public static bool AreEqual( object obj1, object obj2 )
        {
            if ( obj1 == null && obj2 == null )
                return true;

            if ( obj1 == null || obj2 == null )
                return false;

            // DBNull is checked after null, so each kind of missing value is equal only to itself.
            if ( obj1 == DBNull.Value && obj2 == DBNull.Value )
                return true;

            if ( obj1 == DBNull.Value || obj2 == DBNull.Value )
                return false;

            // The type must match exactly, so an int 1 and a long 1 are unequal even though their
            // text matches.
            if ( obj1.GetType() != obj2.GetType() )
                return false;

            if ( obj1 is byte[] )
                return BytesAreEqual( (byte[])obj1, (byte[])obj2 );

            // Other values compare by their string form, so two distinct objects whose ToString
            // both yield "5" count as equal; for a type without a ToString override, both sides
            // produce the type name.
            return obj1.ToString() == obj2.ToString();
        }

        public static bool BytesAreEqual( byte[] bytes, byte[] otherBytes )
        {
            if ( bytes == null && otherBytes == null )
                return true;

            if ( bytes == null || otherBytes == null )
                return false;

            // Checking the lengths first lets the loop index both arrays with the same i.
            if ( bytes.Length != otherBytes.Length )
                return false;

            for ( int i = 0; i < bytes.Length; ++i )
                if ( bytes[ i ] != otherBytes[ i ] )
                    return false;

            return true;
        }

        public static bool MethodHasSameFootprintAsDelegate( MethodInfo method, Type typeOfDelegate )
        {
            // Compares against whichever method comes first in the delegate type's GetMethods
            // result.
            return MethodsHaveSameFootprint( method, typeOfDelegate.GetMethods()[ 0 ] );
        }

        public static bool MethodsHaveSameFootprint( MethodInfo method1, MethodInfo method2 )
        {
            // Parameter names are not compared; only the return type, the parameter count, and
            // each position's type and in/out/retval/optional flags.
            if ( method1.ReturnType != method2.ReturnType )
                return false;

            ParameterInfo[] info1 = method1.GetParameters();
            ParameterInfo[] info2 = method2.GetParameters();
            if ( info1.Length != info2.Length )
                return false;

            for ( int i = 0; i < info1.Length; i++ )
            {
                ParameterInfo param1 = info1[ i ];
                ParameterInfo param2 = info2[ i ];
                if ( param1.ParameterType != param2.ParameterType ) return false;
                if ( param1.IsOut != param2.IsOut ) return false;
                if ( param1.IsRetval != param2.IsRetval ) return false;
                if ( param1.IsOptional != param2.IsOptional ) return false;
                if ( param1.IsIn != param2.IsIn ) return false;
            }

            return true;
        }

        public static bool IsHttpUrl( string url )
        {
            if ( string.IsNullOrEmpty( url ) )
                return false;

            string url2 = url.Trim().ToLower();

            if ( url2.StartsWith( "http:" ) || url2.StartsWith( "https:" ) )
                return true;

            return false;
        }
    }
}
