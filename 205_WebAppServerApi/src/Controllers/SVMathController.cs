/*
 * Exposes the SVMath library as HTTP POST endpoints under the SVMath route. Each action binds a
 * JSON body to a small model, passes chosen fields to the matching SVMath call, and turns the
 * result into text with Helpers.Converters.ToString. The actions share no state, so they can be
 * called in any order. Most actions return a bare string. DivRem is the exception: it builds a
 * DivRemResult, sends it back as JSON text, and returns the text null when the divisor is zero.
 * Several actions reuse one model and read different fields from it, so the field order in each
 * call matters.
 */
using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Controllers {

    /// <summary>
    /// ApiController answers with a 400 response when the body cannot be bound, before any action
    /// runs. The [controller] token resolves the prefix to SVMath, so HttpPost("Abs") answers POST
    /// SVMath/Abs.
    /// </summary>
    [ApiController]
    [Route("[controller]")]
    public class SVMathController : ControllerBase {

        [HttpPost("Abs")]
        public string Abs([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Abs(model.Value));
        }

        [HttpPost("Acos")]
        public string Acos([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Acos(model.Value));
        }

        [HttpPost("Asin")]
        public string Asin([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Asin(model.Value));
        }

        [HttpPost("Atan")]
        public string Atan([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Atan(model.Value));
        }

        [HttpPost("Atan2")]
        public string Atan2([FromBody] Models.SVMathDoubleModel model) {
            // Value2 is passed as the first argument and Value as the second, the reverse of the
            // order used by Pow, Max, Min and IEEERemainder.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Atan2(model.Value2, model.Value));
        }

        [HttpPost("BigMul")]
        public string BigMul([FromBody] Models.SVMathIntModel model) {
            // BigMul binds SVMathIntModel rather than SVMathDoubleModel and passes Value, then
            // Value2.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.BigMul(model.Value, model.Value2));
        }

        [HttpPost("Ceiling")]
        public string Ceiling([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Ceiling(model.Value));
        }

        [HttpPost("Cos")]
        public string Cos([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Cos(model.Value));
        }

        [HttpPost("Cosh")]
        public string Cosh([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Cosh(model.Value));
        }

        [HttpPost("DivRem")]
        public string DivRem([FromBody] Models.DivRemModel model) {
            long remainder;
            Models.DivRemResult result;
            
            remainder = model.Result;
            // A zero divisor is caught here, before SVMath.DivRem runs. The error is logged
            // through RuntimeLogger with the DivRem_InvalidValues message, and the action returns
            // the four-letter text null instead of a JSON object.
            if (model.B == 0) {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, ConfigSuite.Internationalization.StringTable.DivRem_InvalidValues);
                return "null";
            }
            else {
                result = new Models.DivRemResult();
                // The quotient is turned into text and stored in Value, while the remainder from
                // the out argument is stored in Result.
                result.Value = Helpers.Converters.ToString(ZentaDex.Libs.SVMath.DivRem(model.A, model.B, out remainder));
                result.Result = remainder;
                // This is the only action that serializes an object, so callers must parse JSON
                // text here rather than read a bare value.
                return Helpers.JsonHelper.ConvertToJsonString(result);
            }
        }

        [HttpPost("Exp")]
        public string Exp([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Exp(model.Value));
        }

        [HttpPost("Floor")]
        public string Floor([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Floor(model.Value));
        }

        [HttpPost("IEEERemainder")]
        public string IEEERemainder([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.IEEERemainder(model.Value, model.Value2));
        }

        [HttpPost("Log")]
        public string Log([FromBody] Models.SVMathDoubleModel model) {
            // Log passes both Value and Value2, while Log1 below passes Value alone; apart from
            // that the two routes are the same.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Log(model.Value, model.Value2));
        }

        [HttpPost("Log1")]
        public string Log1([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Log(model.Value));
        }

        [HttpPost("Log10")]
        public string Log10([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Log10(model.Value));
        }

        [HttpPost("Max")]
        public string Max([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Max(model.Value, model.Value2));
        }

        [HttpPost("Min")]
        public string Min([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Min(model.Value, model.Value2));
        }

        [HttpPost("Pow")]
        public string Pow([FromBody] Models.SVMathDoubleModel model) {
            // Value is the first argument and Value2 the second.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Pow(model.Value, model.Value2));
        }

        [HttpPost("Round")]
        public string Round([FromBody] Models.RoundModel model) {
            // Digits and Mode are forwarded from RoundModel along with Value, so all three body
            // fields shape the result; Param is not read here.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Round(model.Value, model.Digits, model.Mode));
        }

        [HttpPost("Round1")]
        public string Round1([FromBody] Models.RoundModel model) {
            int paramInt;
            bool isAwayFromZero;
            // Param is text that selects the overload. It is tried as an int first and then as a
            // bool, so "2" calls Round(Value, 2), "true" or "False" calls Round(Value, bool), and
            // null or text such as "abc" falls through to the one-argument Round below.
            if (model.Param != null) {
                // Because the int parse runs first, a Param of "0" or "1" always takes the digits
                // overload and never the bool one.
                if (int.TryParse(model.Param, out paramInt))
                    return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Round(model.Value, paramInt));
                else if (bool.TryParse(model.Param, out isAwayFromZero))
                    return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Round(model.Value, isAwayFromZero));
            }
            // Reached when Param is null or parses as neither an int nor a bool.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Round(model.Value));
        }

        /// <summary>
        /// The route is Round2 while the method is named Round3, and clients call it by the route.
        /// It reads only Value and ignores Digits, Mode and Param.
        /// </summary>
        [HttpPost("Round2")]
        public string Round3([FromBody] Models.RoundModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Round(model.Value));
        }

        [HttpPost("Sign")]
        public string Sign([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Sign(model.Value));
        }

        [HttpPost("Sin")]
        public string Sin([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Sin(model.Value));
        }

        [HttpPost("Sinh")]
        public string Sinh([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Sinh(model.Value));
        }

        [HttpPost("Sqrt")]
        public string Sqrt([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Sqrt(model.Value));
        }

        [HttpPost("Tan")]
        public string Tan([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Tan(model.Value));
        }

        [HttpPost("Tanh")]
        public string Tanh([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Tanh(model.Value));
        }

        [HttpPost("Truncate")]
        public string Truncate([FromBody] Models.SVMathDoubleModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.Truncate(model.Value));
        }

        /// <summary>
        /// GetPI and GetE bind no body, so a POST with an empty body is enough.
        /// </summary>
        [HttpPost("GetPI")]
        public string GetPI() {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.GetPI());
        }

        [HttpPost("GetE")]
        public string GetE() {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.GetE());
        }

        /// <summary>
        /// The geometric actions share GeometricModel, and each reads only the fields it forwards;
        /// the others in the body are ignored.
        /// </summary>
        [HttpPost("SquareArea")]
        public string SquareArea([FromBody] Models.GeometricModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.SquareArea(model.Side));
        }

        [HttpPost("SquareAreaDiagonal")]
        public string SquareAreaDiagonal([FromBody] Models.GeometricModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.SquareAreaDiagonal(model.Diagonal));
        }

        [HttpPost("TriangleArea")]
        public string TriangleArea([FromBody] Models.GeometricModel model) {
            // TriangleArea passes Height before BaseValue, while RectangleArea below passes
            // BaseValue before Height, so the two calls do not share an argument order.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.TriangleArea(model.Height, model.BaseValue));
        }

        [HttpPost("RectangleArea")]
        public string RectangleArea([FromBody] Models.GeometricModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.RectangleArea(model.BaseValue, model.Height));
        }

        [HttpPost("CircleArea")]
        public string CircleArea([FromBody] Models.GeometricModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.CircleArea(model.Radius));
        }

        [HttpPost("TrapezoidArea")]
        public string TrapezoidArea([FromBody] Models.GeometricModel model) {
            // Height comes first, followed by Base1 and then Base2.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.TrapezoidArea(model.Height, model.Base1, model.Base2));
        }

        [HttpPost("CircleSectorArea")]
        public string CircleSectorArea([FromBody] Models.GeometricModel model) {
            // InnerRadius and OuterRadius fill both arguments here, and Radius is not read.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.CircleSectorArea(model.InnerRadius, model.OuterRadius));
        }

        [HttpPost("CylinderVolume")]
        public string CylinderVolume([FromBody] Models.GeometricModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.CylinderVolume(model.Height, model.Radius));
        }

        [HttpPost("TubeCylinderVolume")]
        public string TubeCylinderVolume([FromBody] Models.GeometricModel model) {
            // OuterRadius is passed before InnerRadius, the reverse of the order in
            // CircleSectorArea.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.TubeCylinderVolume(model.Height, model.OuterRadius, model.InnerRadius));
        }

        [HttpPost("SphereVolume")]
        public string SphereVolume([FromBody] Models.GeometricModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.SphereVolume(model.Radius));
        }

        [HttpPost("SphereArea")]
        public string SphereArea([FromBody] Models.GeometricModel model) {
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.SphereArea(model.Radius));
        }

        [HttpPost("PyramidVolume")]
        public string PyramidVolume([FromBody] Models.GeometricModel model) {
            // BaseArea is forwarded as given; this action does not derive it from Side or any
            // other field.
            return Helpers.Converters.ToString(ZentaDex.Libs.SVMath.PyramidVolume(model.Height, model.BaseArea));
        }
    }
}
