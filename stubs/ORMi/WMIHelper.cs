/*
 * Replacement for the package ORMi, which no registry here serves: WMIHelper(scope).Query(query)
 * answered through the WMI stand-in (System.Management). Only the members the code calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace ORMi
{
    public class WMIHelper
    {
        private readonly string _scope;

        public WMIHelper(string scope) { _scope = scope; }

        public IEnumerable<dynamic> Query(string query)
        {
            using (var searcher = new ManagementObjectSearcher(_scope, query))
                return searcher.Get().Cast<dynamic>().ToList();
        }
    }
}
