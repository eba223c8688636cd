namespace WebAppServerApi.Models
{
    // Exemple 2 parametri in input e 1 parametro ouotput
    public class DivRemModel
    {
        /// <summary>
        /// Dividend and divisor both arrive as 64-bit integers, so a quotient cannot carry a
        /// fractional part; B of zero is not excluded by this model.
        /// </summary>
        public long A { get; set; }
        public long B { get; set; }
        /// <summary>
        /// Present on the request type as well as on DivRemResult, so one class can serve as both
        /// input and output.
        /// </summary>
        public long Result { get; set; }
    }

    /// <summary>
    /// Value is a string rather than a number, so the caller receives it as text.
    /// </summary>
    public class DivRemResult
    {
        public string Value { get; set; }
        public long Result { get; set; }
    }

    // Exemple un parametro in input e 1 parametro ouotput
    public class RoundModel
    {
        public double Value { get; set; }
        /// <summary>
        /// Digits is a plain int with no range enforced here; negative or large values reach the
        /// rounding code unchanged.
        /// </summary>
        public int Digits { get; set; }
        public bool Mode { get; set; }
        public string Param { get; set; }
    }

    // Exemple un parametro in input e molti paraetri in ouotput
    public class GeometricModel
    {
        // La dimensione del lato
        public double Side { get; set; }

        // La diagonale del quadrato/rettangolo
        public double Diagonal { get; set; }
        // L'altezza del rettangolo
        public double Height { get; set; }
        // Il valore di base per la dimensione base
        public double BaseValue { get; set; }
        // Il raggio del cerchio
        public double Radius { get; set; }
        // La base maggiore del trapezio
        public double Base1 { get; set; }
        // La base minore del trapezio
        public double Base2 { get; set; }
        // Il raggio del cerchio interno
        public double InnerRadius { get; set; }
        // Il raggio del cerchio esterno
        public double OuterRadius { get; set; }
        // L'area della superficie di base
        public double BaseArea { get; set; }
    }
}
