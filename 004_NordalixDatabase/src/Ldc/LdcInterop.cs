using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Nordalix.Database.Ldc
{
    /// <summary>
    /// Adapted COM wrapper class.
    /// </summary>
    public static class LdcInterop
    {
        /// <summary>
        /// The managed classes found for each ProgID where COM activation is not available.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Type> _managedTypes = new ConcurrentDictionary<string, Type>();

        #region Object.

        /// <summary>
        /// Creates an instance of the given LDC-object.
        /// </summary>
        /// <param name="typeName"> The name of the type to create. This
        /// can either be an assembly identifier (fully qualified) or a
        /// ProgID. </param>
        /// <returns> An instance of the object. </returns>
        /// <exception cref="ArgumentException">
        /// If the <paramref name="typeName"/> is something other than LDC.
        /// </exception>
        /// <exception cref="TypeLoadException">If the type has not been registered.</exception>
        public static dynamic CreateObject(string typeName)
        {
            return CreateObject(typeName, null);
        }

        /// <summary>
        /// Creates an instance of the given LDC-object.
        /// </summary>
        /// <param name="typeName"> The name of the type to create. This
        /// can either be an assembly identifier (fully qualified) or a
        /// ProgID. </param>
        /// <param name="server">The server to start the component on. Can be <c>null</c>.</param>
        /// <returns> An instance of the object. </returns>
        /// <exception cref="ArgumentException">
        /// If the <paramref name="typeName"/> is something other than LDC.
        /// </exception>
        /// <exception cref="TypeLoadException">If the type has not been registered.</exception>
        public static dynamic CreateObject(string typeName, string server)
        {
            // The check is ordinal-insensitive only by culture rules and is case-sensitive, so
            // "ldc.X" is refused while the LDCQuery and LDCQueryGenerator components pass. A null
            // typeName throws NullReferenceException here, not ArgumentException.
            if (!typeName.StartsWith("LDC"))
            {
                throw new ArgumentException(
                    "Can only create LDC objects using this class.", "typeName");
            }
            dynamic result = null;
            Type typeToCreate = null;

            try
            {
                    if (string.IsNullOrEmpty(server))
                    {
                        // Passing true makes an unregistered ProgID throw instead of returning
                        // null, which the catch below turns into a TypeLoadException.
                        typeToCreate = Type.GetTypeFromProgID(typeName, true);
                    }
                    else
                    {
                        // A non-empty server asks the remote machine's registration; an empty
                        // string is treated the same as null and resolves locally.
                        typeToCreate = Type.GetTypeFromProgID(typeName, server, true);
                    }

            }
            catch (COMException ex)
            {
                // The original COMException is kept as the inner exception so the HRESULT stays
                // available.
                throw new TypeLoadException(string.Format(
                    "The type {0} has not been registered. Please verify that all required components have been correctly installed.", typeName), ex);
            }
            catch (NotImplementedException)
            {
                // This runtime has no COM activation (Mono): the managed class that carries the
                // ProgID stands in for the component.
                typeToCreate = _managedTypes.GetOrAdd(typeName, FindManagedType);
            }
            
            try
            {
                // For a remote type this starts the component on the given server; activation
                // failures pass through unchanged.
                result = Activator.CreateInstance(typeToCreate);
            }
            catch (COMException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Creates an instance of an LDC object belonging to a specific session. 
        /// <para>
        /// If the object doesn't support the session identifier, it will simply be ignored.
        /// </para>
        /// </summary>
        /// <param name="typeName">The name of the type to create.</param>
        /// <param name="server">The server to start the component on. Can be <c>null</c>.</param>
        /// <param name="sessionId">The session identifier to use.</param>
        /// <returns>An instance of the object.</returns>
        public static dynamic CreateObject(string typeName, string server, string sessionId)
        {
            // The prefix check and registration errors of the two-argument overload apply before
            // any session is set.
            dynamic component = CreateObject(typeName, server);
            try
            {
                // Setting a member the object lacks raises an exception through the dynamic
                // binder; only MissingFieldException is swallowed, so any other failure reaches
                // the caller.
                component.SessionIdentifier = sessionId;
            }
            catch (MissingFieldException)
            {
                // If the property has been marked as read-only,
                // we're not allowed to set it, so just ignore the exception
            }

            return component;
        }

        /// <summary>
        /// Finds the managed class whose ProgId attribute names the component, in the loaded
        /// assemblies and those beside the application.
        /// </summary>
        private static Type FindManagedType(string progId)
        {
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                try { Assembly.LoadFrom(file); } catch (Exception) { } // not a loadable managed assembly
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.GlobalAssemblyCache && !a.IsDynamic))
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                Type type = types.FirstOrDefault(t => t != null && t.GetCustomAttributes(typeof(ProgIdAttribute), false).Any(a => ((ProgIdAttribute)a).Value == progId));
                if (type != null)
                {
                    return type;
                }
            }
            throw new TypeLoadException(string.Format(
                "The type {0} has not been registered. Please verify that all required components have been correctly installed.", progId));
        }
        #endregion
    }
}
