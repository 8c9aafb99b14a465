using ExcelAddIn2.Language;
using System;
using System.CodeDom.Compiler;

namespace ExcelAddIn2.Language
{
    [GeneratedCode("ResXResourceManager", "1.0.0.0")]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
        AllowMultiple = false)]
    public class RequiredAttribute : System.ComponentModel.DataAnnotations.RequiredAttribute
    {
        private StringResourceKey _resourceKey;

        public RequiredAttribute(StringResourceKey resourceKey)
        {
            ResourceKey = resourceKey;
        }

        public StringResourceKey ResourceKey
        {
            get
            {
                return _resourceKey;
            }

            set
            {
                _resourceKey = value;
                this.ErrorMessageResourceType = typeof(strings);
                this.ErrorMessageResourceName = value.ToString();
            }
        }
    }
}

namespace ExcelAddIn2.Language
{
    [GeneratedCode("ResXResourceManager", "1.0.0.0")]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
        AllowMultiple = false)]
    public class StringLengthAttribute : System.ComponentModel.DataAnnotations.StringLengthAttribute
    {
        private StringResourceKey _resourceKey;

        public StringLengthAttribute(StringResourceKey resourceKey, int maximumLength) : base(maximumLength)
        {
            ResourceKey = resourceKey;
        }

        public StringResourceKey ResourceKey
        {
            get
            {
                return _resourceKey;
            }

            set
            {
                _resourceKey = value;
                this.ErrorMessageResourceType = typeof(strings);
                this.ErrorMessageResourceName = value.ToString();
            }
        }
    }
}
