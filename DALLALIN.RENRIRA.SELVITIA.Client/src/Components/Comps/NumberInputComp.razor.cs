/*
 * Numeric input bound to an int, double or decimal value, nullable or not, that works on the
 * decimal? BindValue. On change, FormatValue turns BindValue into T and CheckValue clamps it
 * between Min and Max, or the type's own limits. SetBindValue then copies the result back before
 * ValueChanged fires. After init, a delayed call sets up select-all, focus and the script
 * validators for the element with this Id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;
using System;
using System.Collections;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public partial class NumberInputComp<T> : BaseComp
    {
        /// <summary>
        /// Defaults to a generated id for each instance, and the script calls find the input by
        /// this id.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = "txt_" + SnowFlakeUtil.GetIdStr();

        [Parameter]
        public string Placeholder { get; set; }

        [Parameter]
        public T Value { get; set; }

        [Parameter]
        public EventCallback<T> ValueChanged { get; set; }

        [Parameter]
        public decimal? Min { get; set; }

        [Parameter]
        public decimal? Max { get; set; }

        [Parameter]
        public int Decimals { get; set; } = 2;

        [Parameter]
        public bool Focus { get; set; }

        [Parameter]
        public bool SelectAll { get; set; }

        private Type _type;

        private static readonly Type _intType = typeof(int);

        private static readonly Type _intNullableType = typeof(int?);

        private static readonly Type _decimalType = typeof(decimal);

        private static readonly Type _decimalNullableType = typeof(decimal?);

        private static readonly Type _doubleType = typeof(double);

        private static readonly Type _doubleNullableType = typeof(double?);

        /// <summary>
        /// Compares the boxed Value and limit through IComparable. Both hold the underlying type of
        /// T, so they compare directly.
        /// </summary>
        private static readonly Comparer _comparer = new Comparer(System.Globalization.CultureInfo.InvariantCulture);

        private T _defaultMax;

        private T _defaultMin;

        /// <summary>
        /// Decimal mirror of Value; null stands for no number.
        /// </summary>
        private decimal? BindValue { get; set; }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            _type = typeof(T);

            IsLoadSuccess = await Invoke(() =>
            {
                InitDefalutValue();

                SetBindValue();

                return Task.CompletedTask;
            });

            InvokeDelay(async () =>
            {
                if (SelectAll)
                {
                    await JSRuntime.InvokeVoidAsync("inputAutoSelectAllOnFocus", Id);
                }

                if (Focus)
                {
                    await JSRuntime.InvokeVoidAsync("inputFocus", Id);
                }

                await AddRegExVerification();
            }, 100);
        }

        private async Task AddRegExVerification()
        {
            var options = new NumberInputOptions();

            options.type = _type == _intType || _type == _intNullableType ? "int" : "float";

            options.range = "*";

            // With Min 0 the range is "+". For an int with no Min and Max -1, int.MinValue fails
            // the first test and the range is "-". With neither limit set, int.MinValue and
            // int.MaxValue fail both tests and the range stays "*".
            if (GetMinValue().ToInt() >= 0)
            {
                options.range = "+";
            }
            else if (GetMaxValue().ToInt() <= 0)
            {
                options.range = "-";
            }

            options.digits = Decimals;

            await JSRuntime.InvokeVoidAsync("setupInputValidators", options, Id);
        }

        private void InitDefalutValue()
        {
            if (_type == _intType || _type == _intNullableType)
            {
                // Casting through object lets one branch serve both int and int?, since a boxed
                // int unboxes to either.
                _defaultMin = (T)(object)int.MinValue;

                _defaultMax = (T)(object)int.MaxValue;
            }
            else if (_type == _doubleType || _type == _doubleNullableType)
            {
                _defaultMin = (T)(object)double.MinValue;

                _defaultMax = (T)(object)double.MaxValue;
            }
            else if (_type == _decimalType || _type == _decimalNullableType)
            {
                _defaultMin = (T)(object)decimal.MinValue;

                _defaultMax = (T)(object)decimal.MaxValue;
            }
            else
            {
                // Any other T, such as long or float, reaches ThrowMsgEx.
                ThrowMsgEx("不支持的数据类型");
            }
        }

        private T GetMaxValue()
        {
            return Max.HasValue ? ConvertLimit(Max.Value) : _defaultMax;
        }

        private T GetMinValue()
        {
            return Min.HasValue ? ConvertLimit(Min.Value) : _defaultMin;
        }

        private T ConvertLimit(decimal limit)
        {
            // Convert.ChangeType cannot target a Nullable type, so int? limits are converted to
            // int. For int, a decimal limit rounds to the nearest integer with ties to even, so
            // Max 9.5 gives 10. A limit outside the int range throws OverflowException.
            var targetType = Nullable.GetUnderlyingType(_type) ?? _type;

            return (T)Convert.ChangeType(limit, targetType, System.Globalization.CultureInfo.InvariantCulture);
        }

        private async Task OnValueChanged()
        {
            CheckValue();

            await ValueChanged.InvokeAsync(Value);
        }

        private void CheckValue()
        {
            var realMin = GetMinValue();

            var realMax = GetMaxValue();

            FormatValue();

            // Clamping is skipped for an empty input. With T as int, clearing the field makes
            // Value 0 by default, and SetBindValue then shows 0; with int?, both stay null.
            if (BindValue != null)
            {
                // For example, Max 10 and an entry of 25 give Value 10, which SetBindValue writes
                // back so the field shows the clamped number.
                if (_comparer.Compare(Value, realMax) > 0)
                {
                    Value = realMax;
                }

                if (_comparer.Compare(Value, realMin) < 0)
                {
                    Value = realMin;
                }
            }

            SetBindValue();
        }

        private void FormatValue()
        {
            if (BindValue != null)
            {
                if (_type == _intType || _type == _intNullableType)
                {
                    Value = (T)(object)BindValue.ToInt();
                }
                else if (_type == _doubleType || _type == _doubleNullableType)
                {
                    Value = (T)(object)BindValue.ToDouble();
                }
                else if (_type == _decimalType || _type == _decimalNullableType)
                {
                    Value = (T)(object)BindValue.ToDecimal();
                }
                else
                {
                    ThrowMsgEx("不支持的数据类型");
                }
            }
            else
            {
                Value = default;
            }
        }

        private void SetBindValue()
        {
            // When T is not nullable, Value is never null, so BindValue is always set.
            if (Value != null)
            {
                BindValue = Value.ToDecimal();
            }
            else
            {
                BindValue = null;
            }
        }
    }
}
