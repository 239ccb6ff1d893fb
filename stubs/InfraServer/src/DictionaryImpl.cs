// Stand-in for the platform's dictionary (garvito.ru.InfraServer.Dictionary): the packages installed on the host
// and the object types (services) each one offers, read from the file Dictionary.txt of the configuration folder,
// one service a line: package id, package name, service id, service name, activation type ("exe" or "dll") and,
// for "dll", the launcher, separated by tabs. The same names are given for every language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.DictionaryBase_package;
using garvito.ru.InfraServer.Dictionary_package;
using omg.org.CORBA;
using omg.org.CosNaming;
using File = System.IO.File;

namespace InfraServer {

    public class DictionaryImpl : MarshalByRefObject, Dictionary {
        private readonly string _file;

        public DictionaryImpl(string folder) {
            _file = Path.Combine(folder, "Dictionary.txt");
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        /// <summary>The lines of the file, each cut at its tabs into at least six fields; none when there is no file.</summary>
        private string[][] Entries() {
            if (!File.Exists(_file)) {
                return new string[0][];
            }
            return File.ReadAllLines(_file)
                .Where(line => line.Trim().Length > 0)
                .Select(line => line.Split('\t').Concat(Enumerable.Repeat("", 6)).Take(6).ToArray())
                .ToArray();
        }

        public PackageInfo[] GetPackages(string sLangId) {
            return Entries()
                .GroupBy(entry => entry[0])
                .Select(package => new PackageInfo(package.Key, package.First()[1],
                    package.Select(entry => new ServiceInfo(entry[2], entry[3], new byte[0])).ToArray(), new byte[0]))
                .ToArray();
        }

        public PackageInfo[] GetPackagesForHost(string sRemoteHostName, string sLangId) {
            return GetPackages(sLangId);
        }

        /// <summary>The name of the service; InvalidObjectID for a service the dictionary does not have.</summary>
        public string GetHumanReadableName(string serviceName, string sLangId) {
            string[] entry = Entries().FirstOrDefault(e => e[2] == serviceName);
            if (entry == null) {
                throw new InvalidObjectID();
            }
            return entry[3];
        }

        /// <summary>How objects of the type that names the first component of the local name ("Type.id") are run.</summary>
        public ActivationInfo GetActivationInfo(NameComponent[] theLocalName) {
            string type = theLocalName == null || theLocalName.Length == 0 ? null : theLocalName[0].id;
            string[] entry = Entries().FirstOrDefault(e => e[2] == type);
            if (entry == null) {
                throw new InvalidInfo();
            }
            return new ActivationInfo(entry[5], "", "", "", "", "", entry[4]);
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public PackageInfo GetInfraPackage(string sLangId) { throw NotServed(); }
        public OfferTypeInfo[] DescribeOfferTypes() { throw NotServed(); }
    }
}
