/*
 * Chooses one of ten schema validators based on two flags and on which of two marker substrings a
 * text contains, validates the text with it, and reports the outcome through the return value and
 * Error. ExcludeIssuer loads the validators from files in a directory, each only if its file
 * exists, so a slot can be empty and a check with it then fails with a message built from both
 * flags. Each check also records, as a Wheels value, which markers were found; FlushIssuer reads
 * that value back, so it reflects the most recent selection.
 */
using BELVORO.Data.Checkpoints;
using BELVORO.Data.Enums;
using System;
using System.IO;

namespace BELVORO.Adapter
{
    internal class RequestIssuer
    {
        private SchemaValidation m_PublisherIssuer;
        private SchemaValidation _IssuerIssuer;
        private SchemaValidation _ExpressionIssuer;
        private SchemaValidation itemIssuer;
        private SchemaValidation broadcasterIssuer;
        private SchemaValidation m_HelperIssuer;
        private SchemaValidation _InvocationIssuer;

        private SchemaValidation m_TagIssuer;

        private SchemaValidation paramsIssuer;

        private SchemaValidation _ConnectionIssuer;
        /// <summary>
        /// Marker result of the latest selection; it holds the Wheels default until CheckIssuer
        /// first runs.
        /// </summary>
        private Wheels _ListIssuer;
        private string? _VisitorIssuer;


        public Wheels FlushIssuer()
        {
            return _ListIssuer;
        }

        private void PrepareIssuer(Wheels c)
        {
            _ListIssuer = c;
        }

        /// <summary>
        /// Returns false when no validator is loaded for this combination; otherwise it validates e
        /// and returns the validator's Valid while copying its Error, so Error describes the latest
        /// call on both paths.
        /// </summary>
        public bool CheckIssuer(bool c, bool d, string e)
        {
            SchemaValidation? i;

            i = VerifyIssuer(c, d, e);

            if (i == null)
            {
                // The message carries both flag values, since no validator exists to supply its
                // own error text.
                Error = $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23594)}{c}{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23658)}{d}";
                return false;
            }

            i.Validate(e);

            Error = i.Error!;

            return i.Valid;
        }

        public string? Error
        {
            get
            {
                return _VisitorIssuer;
            }

            private set
            {
                _VisitorIssuer = value;
            }
        }

        /// <summary>
        /// Each file name is joined to directory c; an absent file leaves its field as it was,
        /// which VerifyIssuer may then hand back as null.
        /// </summary>
        private void ExcludeIssuer(string c)
        {
            string d;

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23854)}");

            if (File.Exists(d))
            {
                paramsIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23908)}");

            if (File.Exists(d))
            {
                _ConnectionIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(24046)}");

            if (File.Exists(d))
            {
                _ExpressionIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(24090)}");

            if (File.Exists(d))
            {
                itemIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23808)}");

            if (File.Exists(d))
            {
                m_TagIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23718)}");

            if (File.Exists(d))
            {
                m_HelperIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23964)}");

            if (File.Exists(d))
            {
                m_PublisherIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(24000)}");

            if (File.Exists(d))
            {
                _IssuerIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23762)}");

            if (File.Exists(d))
            {
                _InvocationIssuer = new SchemaValidation(d);
            }

            d = Path.Combine(c, $"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(23682)}");

            if (File.Exists(d))
            {
                broadcasterIssuer = new SchemaValidation(d);
            }
        }

        /// <summary>
        /// Selection goes by marker presence first, then c, then d. Example: e containing only the
        /// first marker, with c true and d false, records Right and returns _InvocationIssuer.
        /// </summary>
        private SchemaValidation? VerifyIssuer(bool c, bool d, string e)
        {
            bool i, r;
            i = e.Contains($"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(24136)}");
            r = e.Contains($"{a.Data.Structs.InterceptorConnectionStruct.ChangeIssuer(24150)}");

            if (i && !r)
            {
                PrepareIssuer(Wheels.Right);

                if (c)
                {
                    return d ? _ConnectionIssuer : _InvocationIssuer;
                }

                // With exactly one marker and c false, d is ignored and a single validator serves
                // both values.
                return itemIssuer;
            }

            if (!i & r)
            {
                PrepareIssuer(Wheels.Left);

                if (c)
                {
                    return d ? paramsIssuer : m_HelperIssuer;
                }

                return _ExpressionIssuer;
            }

            // Both markers or neither share the same four validators below; only the recorded
            // Wheels value tells these cases apart.
            PrepareIssuer(i & r ? Wheels.Both : Wheels.None);

            if (c)
            {
                return d ? m_TagIssuer : broadcasterIssuer;
            }
            else
            {
                return d ? _IssuerIssuer : m_PublisherIssuer;
            }
        }
    }
}
