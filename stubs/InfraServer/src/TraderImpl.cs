// Stand-in for the platform's trader (omg.org.CosTrading.Lookup) of one host: it answers queries over the offers that
// the configurations of the host's repository publish (their offers part), the service type matched by name, and
// gives the references in them (ServiceReference properties) in full, "hosts/<node>/...". The constraint language
// is served in the part the clients use: or, and, not, ==, !=, <, <=, >, >=, in, ~ (the left string is part of the
// right one), exist, parentheses, property names, 'strings', numbers, TRUE and FALSE; an offer that lacks a property
// the constraint reads does not match. Preferences, policies, links and type hierarchies are not served; every offer
// comes back at once, with no iterator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using garvito.ngp.Common;
using garvito.ru.InfraServer._New;
using omg.org.CORBA;
using omg.org.CosTrading;
using omg.org.CosTrading.Lookup_package;

namespace InfraServer {

    public class LookupImpl : MarshalByRefObject, Lookup {
        private const string ServiceReference = "IDL:garvito.ru/InfraServer/ServiceReference:1.0";
        private const string ServiceReferenceSeq = "IDL:garvito.ru/InfraServer/ServiceReferenceSeq:1.0";

        private readonly ConfigRepositoryImpl _repository;
        private readonly string _node;

        public LookupImpl(ConfigRepositoryImpl repository, string node) {
            _repository = repository;
            _node = node;
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        public void query(string type, string constr, string pref, Policy[] policies, SpecifiedProps desired_props, int how_many,
                          out Offer[] offers, out OfferIterator offer_itr, out string[] limits_applied) {
            Func<Dictionary<string, object>, object> constraint;
            try {
                constraint = new Constraint(constr).Parse();
            }
            catch (FormatException) {
                throw new IllegalConstraint { constr = constr };
            }
            List<Offer> found = new List<Offer>();
            foreach (SOffer offer in _repository.Offers().Where(o => o.Name == type)) {
                _Property[] properties = (offer.Properties ?? new _Property[0]).Select(Qualify).ToArray();
                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (_Property property in properties) {
                    values[property.name] = property.value.Value;
                }
                bool matches;
                try {
                    matches = true.Equals(constraint(values));
                }
                catch (KeyNotFoundException) {
                    matches = false;
                }
                if (matches) {
                    found.Add(new Offer(null, properties));
                }
            }
            offers = found.ToArray();
            offer_itr = null;
            limits_applied = new string[0];
        }

        private _Property Qualify(_Property property) {
            Any value = property.value;
            if (value != null && value.Type.kind() == TCKind.tk_alias && value.Type.id() == ServiceReference) {
                property.value = new Any(NamesConverter.Qualify((string)value.Value, _node), value.Type);
            }
            else if (value != null && value.Type.kind() == TCKind.tk_alias && value.Type.id() == ServiceReferenceSeq) {
                property.value = new Any(((string[])value.Value).Select(name => NamesConverter.Qualify(name, _node)).ToArray(), value.Type);
            }
            return property;
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public Lookup lookup_if { get { return this; } }
        public Register register_if { get { throw NotServed(); } }
        public Link link_if { get { throw NotServed(); } }
        public Proxy proxy_if { get { throw NotServed(); } }
        public Admin admin_if { get { throw NotServed(); } }
        public bool supports_modifiable_properties { get { return false; } }
        public bool supports_dynamic_properties { get { return false; } }
        public bool supports_proxy_offers { get { return false; } }
        public MarshalByRefObject type_repos { get { throw NotServed(); } }
        public int def_search_card { get { throw NotServed(); } }
        public int max_search_card { get { throw NotServed(); } }
        public int def_match_card { get { throw NotServed(); } }
        public int max_match_card { get { throw NotServed(); } }
        public int def_return_card { get { throw NotServed(); } }
        public int max_return_card { get { throw NotServed(); } }
        public int max_list { get { throw NotServed(); } }
        public int def_hop_count { get { throw NotServed(); } }
        public int max_hop_count { get { throw NotServed(); } }
        public FollowOption def_follow_policy { get { throw NotServed(); } }
        public FollowOption max_follow_policy { get { throw NotServed(); } }
    }

    /// <summary>A constraint of the trader's constraint language, parsed into a function of an offer's property values.</summary>
    internal class Constraint {
        private readonly List<string> _tokens = new List<string>();
        private int _next;

        public Constraint(string text) {
            text = text ?? "";
            for (int i = 0; i < text.Length;) {
                char c = text[i];
                int start = i;
                if (char.IsWhiteSpace(c)) {
                    i++;
                    continue;
                }
                if (c == '\'') {
                    i = text.IndexOf('\'', i + 1);
                    if (i < 0) {
                        throw new FormatException("unterminated string");
                    }
                    i++;
                }
                else if (char.IsLetter(c) || c == '_') {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.')) i++;
                }
                else if (char.IsDigit(c)) {
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                }
                else {
                    i += i + 1 < text.Length && text[i + 1] == '=' && "=!<>".IndexOf(c) >= 0 ? 2 : 1;
                }
                _tokens.Add(text.Substring(start, i - start));
            }
        }

        /// <summary>The function of the whole constraint; an empty constraint takes every offer.</summary>
        public Func<Dictionary<string, object>, object> Parse() {
            if (_tokens.Count == 0) {
                return values => true;
            }
            Func<Dictionary<string, object>, object> result = Or();
            if (_next != _tokens.Count) {
                throw new FormatException("unexpected " + _tokens[_next]);
            }
            return result;
        }

        private string Peek() {
            return _next < _tokens.Count ? _tokens[_next] : null;
        }

        private string Take() {
            if (_next >= _tokens.Count) {
                throw new FormatException("constraint ends too soon");
            }
            return _tokens[_next++];
        }

        private Func<Dictionary<string, object>, object> Or() {
            Func<Dictionary<string, object>, object> left = And();
            while (Peek() == "or") {
                Take();
                Func<Dictionary<string, object>, object> l = left, right = And();
                left = values => (bool)l(values) || (bool)right(values);
            }
            return left;
        }

        private Func<Dictionary<string, object>, object> And() {
            Func<Dictionary<string, object>, object> left = Not();
            while (Peek() == "and") {
                Take();
                Func<Dictionary<string, object>, object> l = left, right = Not();
                left = values => (bool)l(values) && (bool)right(values);
            }
            return left;
        }

        private Func<Dictionary<string, object>, object> Not() {
            if (Peek() == "not") {
                Take();
                Func<Dictionary<string, object>, object> operand = Not();
                return values => !(bool)operand(values);
            }
            return Compare();
        }

        private Func<Dictionary<string, object>, object> Compare() {
            Func<Dictionary<string, object>, object> left = In();
            string op = Peek();
            if (op != "==" && op != "!=" && op != "<" && op != "<=" && op != ">" && op != ">=" && op != "~") {
                return left;
            }
            Take();
            Func<Dictionary<string, object>, object> right = In();
            if (op == "~") {
                return values => ((string)right(values)).Contains((string)left(values));
            }
            return values => {
                int order = Order(left(values), right(values));
                switch (op) {
                    case "==": return order == 0;
                    case "!=": return order != 0;
                    case "<": return order < 0;
                    case "<=": return order <= 0;
                    case ">": return order > 0;
                    default: return order >= 0;
                }
            };
        }

        private Func<Dictionary<string, object>, object> In() {
            Func<Dictionary<string, object>, object> item = Primary();
            if (Peek() != "in") {
                return item;
            }
            Take();
            Func<Dictionary<string, object>, object> sequence = Primary();
            return values => {
                object x = item(values);
                return ((IEnumerable)sequence(values)).Cast<object>().Any(y => Order(x, y) == 0);
            };
        }

        private Func<Dictionary<string, object>, object> Primary() {
            string token = Take();
            if (token == "(") {
                Func<Dictionary<string, object>, object> inner = Or();
                if (Take() != ")") {
                    throw new FormatException("missing )");
                }
                return inner;
            }
            if (token == "exist") {
                string name = Take();
                return values => values.ContainsKey(name);
            }
            if (token == "TRUE" || token == "FALSE") {
                bool value = token == "TRUE";
                return values => value;
            }
            if (token.StartsWith("'")) {
                string value = token.Substring(1, token.Length - 2);
                return values => value;
            }
            if (token == "-" || char.IsDigit(token[0])) {
                double value = double.Parse(token == "-" ? "-" + Take() : token, CultureInfo.InvariantCulture);
                return values => value;
            }
            if (char.IsLetter(token[0]) || token[0] == '_') {
                return values => values[token];
            }
            throw new FormatException("unexpected " + token);
        }

        /// <summary>Numbers by value, other values (strings, booleans) by their own ordering.</summary>
        private static int Order(object x, object y) {
            if (IsNumber(x) && IsNumber(y)) {
                return Convert.ToDouble(x).CompareTo(Convert.ToDouble(y));
            }
            return x is string && y is string ? string.CompareOrdinal((string)x, (string)y) : (Equals(x, y) ? 0 : 1);
        }

        private static bool IsNumber(object value) {
            return value is IConvertible && !(value is string) && !(value is bool) && !(value is char);
        }
    }
}
