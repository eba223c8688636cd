/*
 * Exposes SVMath operations as HTTP POST endpoints under the SVMath route. Each action reads the
 * numbers it needs from a JSON body model, passes them to the matching SVMath method and turns the
 * result into text with Converters.ToString, so every action returns a string rather than a JSON
 * number. No state is kept between requests, and no endpoint depends on another having been called
 * first. DivRem alone checks its input, and it answers with a JSON object built through JsonHelper
 * that holds both the value SVMath.DivRem returns and the remainder it writes back.
 */
using Microsoft.AspNetCore.Mvc;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;
using ZentaDex.Libs;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.Internationalization;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// [controller] resolves to SVMath, so each action below is reached as POST SVMath/{name};
    /// [ApiController] makes ASP.NET Core answer 400 when model validation of the body fails,
    /// before the action runs.
    /// </summary>
    [Route("[controller]")]
    [ApiController]
    public class SVMathController : ControllerBase
    {
        [HttpPost("Abs")]
        public string Abs([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Abs(model.Value));
        }

        [HttpPost("Acos")]
        public string Acos([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Acos(model.Value));
        }

        [HttpPost("Asin")]
        public string Asin([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Asin(model.Value));
        }

        [HttpPost("Atan")]
        public string Atan([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Atan(model.Value));
        }

        [HttpPost("Atan2")]
        public string Atan2([FromBody] SVMathDoubleModel model)
        {
            // Value2 is passed as the first argument and Value as the second, the reverse of the
            // other two-argument endpoints here; a body with Value=1 and Value2=0 produces
            // SVMath.Atan2(0, 1).
            return Converters.ToString(SVMath.Atan2(model.Value2, model.Value));
        }

        [HttpPost("BigMul")]
        public string BigMul([FromBody] SVMathIntModel model)
        {
            // Binds SVMathIntModel instead of the SVMathDoubleModel used by most other endpoints,
            // passing Value then Value2.
            return Converters.ToString(SVMath.BigMul(model.Value, model.Value2));
        }

        [HttpPost("Ceiling")]
        public string Ceiling([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Ceiling(model.Value));
        }

        [HttpPost("Cos")]
        public string Cos([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Cos(model.Value));
        }

        [HttpPost("Cosh")]
        public string Cosh([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Cosh(model.Value));
        }

        [HttpPost("DivRem")]
        public string DivRem([FromBody] DivRemModel model)
        {
            // remainder starts from the client's Result value and is passed by ref, so
            // SVMath.DivRem can overwrite it; whatever it holds after the call is what goes back
            // to the client.
            var remainder = model.Result;

            // A zero divisor is rejected before SVMath.DivRem is called: the error is logged with
            // the DivRem_InvalidValues message, and the text null is returned instead of a JSON
            // object, so clients have to check for that reply.
            if (model.B == 0L)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.WebAPI, StringTable.DivRem_InvalidValues);
                return "null";
            }

            // The reply has two parts: Value holds the return of SVMath.DivRem already converted
            // to a string, and Result holds the remainder as written back through ref.
            var p = new DivRemResult();

            p.Value = Converters.ToString(SVMath.DivRem(model.A, model.B, ref remainder));
            p.Result = remainder;

            return JsonHelper.ConvertToJsonString(p);
        }

        [HttpPost("Exp")]
        public string Exp([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Exp(model.Value));
        }

        [HttpPost("Floor")]
        public string Floor([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Floor(model.Value));
        }

        [HttpPost("IEEERemainder")]
        public string IEEERemainder([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.IEEERemainder(model.Value, model.Value2));
        }

        [HttpPost("Log")]
        public string Log([FromBody] SVMathDoubleModel model)
        {
            // Calls the two-argument overload with Value then Value2; Log1 below calls the
            // one-argument overload with the same body model.
            return Converters.ToString(SVMath.Log(model.Value, model.Value2));
        }

        [HttpPost("Log1")]
        public string Log1([FromBody] SVMathDoubleModel model)
        {
            // Only Value is forwarded, so a Value2 in the body has no effect on this route.
            return Converters.ToString(SVMath.Log(model.Value));
        }

        [HttpPost("Log10")]
        public string Log10([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Log10(model.Value));
        }

        [HttpPost("Max")]
        public string Max([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Max(model.Value, model.Value2));
        }

        [HttpPost("Min")]
        public string Min([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Min(model.Value, model.Value2));
        }

        [HttpPost("Pow")]
        public string Pow([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Pow(model.Value, model.Value2));
        }

        [HttpPost("Round")]
        public string Round([FromBody] RoundModel model)
        {
            // Digits and Mode are passed through unchanged; this action makes no range check on
            // Digits, so any limit on it comes from SVMath.Round.
            return Converters.ToString(SVMath.Round(model.Value, model.Digits, model.Mode));
        }

        [HttpPost("Round1")]
        public string Round1([FromBody] RoundModel model)
        {
            // Param selects the overload by its text. An integer string such as "2" calls
            // Round(Value, 2). Failing that, "true" or "false" calls the boolean overload. Null or
            // any other text, such as "abc", falls through to the one-argument Round. The integer
            // parse is tried first, so text that parses as an integer never reaches the bool
            // branch.
            if (model.Param != null)
            {
                if (int.TryParse(model.Param, out var digits))
                {
                    return Converters.ToString(SVMath.Round(model.Value, digits));
                }
                else if (bool.TryParse(model.Param, out var centerToLarger))
                {
                    return Converters.ToString(SVMath.Round(model.Value, centerToLarger));
                }
            }

            return Converters.ToString(SVMath.Round(model.Value));
        }

        /// <summary>
        /// The route is Round2 while the method is named Round3, and clients reach it only by the
        /// route. It ignores Digits, Mode and Param and gives the same result as Round1 called with
        /// no Param.
        /// </summary>
        [HttpPost("Round2")]
        public string Round3([FromBody] RoundModel model)
        {
            return Converters.ToString(SVMath.Round(model.Value));
        }

        [HttpPost("Sign")]
        public string Sign([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Sign(model.Value));
        }

        [HttpPost("Sin")]
        public string Sin([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Sin(model.Value));
        }

        [HttpPost("Sinh")]
        public string Sinh([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Sinh(model.Value));
        }

        [HttpPost("Sqrt")]
        public string Sqrt([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Sqrt(model.Value));
        }

        [HttpPost("Tan")]
        public string Tan([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Tan(model.Value));
        }

        [HttpPost("Tanh")]
        public string Tanh([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Tanh(model.Value));
        }

        [HttpPost("Truncate")]
        public string Truncate([FromBody] SVMathDoubleModel model)
        {
            return Converters.ToString(SVMath.Truncate(model.Value));
        }

        /// <summary>
        /// No body is bound even though the verb is POST; the constant comes from SVMath and is
        /// converted like every other result.
        /// </summary>
        [HttpPost("GetPI")]
        public string GetPI()
        {
            return Converters.ToString(SVMath.GetPI());
        }

        [HttpPost("GetE")]
        public string GetE()
        {
            return Converters.ToString(SVMath.GetE());
        }

        [HttpPost("SquareArea")]
        public string SquareArea([FromBody] GeometricModel model)
        {
            return Converters.ToString(SVMath.SquareArea(model.Side));
        }

        [HttpPost("SquareAreaDiagonal")]
        public string SquareAreaDiagonal([FromBody] GeometricModel model)
        {
            return Converters.ToString(SVMath.SquareAreaDiagonal(model.Diagonal));
        }

        [HttpPost("TriangleArea")]
        public string TriangleArea([FromBody] GeometricModel model)
        {
            // Height comes first here, while RectangleArea below passes BaseValue first; swapping
            // the fields in either call would change which argument each value fills.
            return Converters.ToString(SVMath.TriangleArea(model.Height, model.BaseValue));
        }

        [HttpPost("RectangleArea")]
        public string RectangleArea([FromBody] GeometricModel model)
        {
            return Converters.ToString(SVMath.RectangleArea(model.BaseValue, model.Height));
        }

        [HttpPost("CircleArea")]
        public string CircleArea([FromBody] GeometricModel model)
        {
            return Converters.ToString(SVMath.CircleArea(model.Radius));
        }

        [HttpPost("TrapezoidArea")]
        public string TrapezoidArea([FromBody] GeometricModel model)
        {
            // Height is passed first, then Base1 and Base2.
            return Converters.ToString(SVMath.TrapezoidArea(model.Height, model.Base1, model.Base2));
        }

        [HttpPost("CircleSectorArea")]
        public string CircleSectorArea([FromBody] GeometricModel model)
        {
            // All geometric endpoints bind the same GeometricModel and read only the fields they
            // need, so any other fields in the body are ignored; here InnerRadius precedes
            // OuterRadius.
            return Converters.ToString(SVMath.CircleSectorArea(model.InnerRadius, model.OuterRadius));
        }

        [HttpPost("CylinderVolume")]
        public string CylinderVolume([FromBody] GeometricModel model)
        {
            return Converters.ToString(SVMath.CylinderVolume(model.Height, model.Radius));
        }

        [HttpPost("TubeCylinderVolume")]
        public string TubeCylinderVolume([FromBody] GeometricModel model)
        {
            // OuterRadius is passed before InnerRadius, the reverse of the order CircleSectorArea
            // uses above.
            return Converters.ToString(SVMath.TubeCylinderVolume(model.Height, model.OuterRadius, model.InnerRadius));
        }

        [HttpPost("SphereVolume")]
        public string SphereVolume([FromBody] GeometricModel model)
        {
            return Converters.ToString(SVMath.SphereVolume(model.Radius));
        }

        [HttpPost("SphereArea")]
        public string SphereArea([FromBody] GeometricModel model)
        {
            return Converters.ToString(SVMath.SphereArea(model.Radius));
        }

        [HttpPost("PyramidVolume")]
        public string PyramidVolume([FromBody] GeometricModel model)
        {
            // Passes the body's BaseArea directly, with Height as the first argument.
            return Converters.ToString(SVMath.PyramidVolume(model.Height, model.BaseArea));
        }
    }
}
