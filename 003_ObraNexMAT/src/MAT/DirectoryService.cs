using System;
using System.Linq;

namespace MAT
{
    /// <summary>
    /// Calses para operaciones basicas de vectore
    /// </summary>
    public class DirectoryService
    {
        /// <summary>
        /// Cached copy of the length; the getter recomputes it on every read.
        /// </summary>
        private int maxLength;
        private double vectorSum;

        /// <summary>
        /// Arraglo con los valores numéricos <see cref="double" /> del vector
        /// </summary>
        public double[] values;

        /// <summary>
        /// Inicillizacion de un nuevo vector
        /// </summary>
        public DirectoryService()
        {
            values = new double[1];
        }

        /// <summary>
        /// Inicillizacion a partir de otro vector
        /// </summary>
        /// <param name="dataSet">Vector base</param>
        public DirectoryService(DirectoryService dataSet)
        {
            if (dataSet is null || dataSet.values is null)
            {
                values = new double[1];
                return;
            }            
            // Clones the array so the two vectors never share their storage.
            values = (double[])dataSet.values.Clone();
        }

        /// <summary>
        /// Inicialización aparitr de un arrego de doubles
        /// </summary>
        /// <param name="dataSet">Array donde está la información</param>
        public DirectoryService(double[] dataSet)
        {
            if (dataSet is null)
            {
                values = new double[1];
                return;
            }
            values = (double[])dataSet.Clone();
        }

        /// <summary>
        /// Inicialización de un vector de tamaño dimension
        /// </summary>
        /// <param name="dim">Tamano del vector</param>
        public DirectoryService(int dim)
        {
            // A size of zero or less still produces a single-element vector, never an empty one.
            if (dim > 0)
            {
                values = new double[dim];
                return;
            }
            values = new double[1];
        }

        /// <summary>
        /// Tamaño del arreglo
        /// </summary>
        public int Length
        {
            get
            {
                if (values is null) maxLength = 0;
                else
                {
                    maxLength = values.Length;
                }
                return maxLength;
            }
            // Negative values are ignored. Any accepted value replaces the whole array with zeros.
            set
            {
                if (value >= 0)
                {
                    values = new double[value];
                    maxLength = value;
                }
            }
        }

        /// <summary>
        /// Suma del arreglo
        /// </summary>
        public double Sum
        {
            // Recomputed on every read; null counts as 0.
            get
            {
                if(values is null) vectorSum = 0.0;
                else
                {
                    vectorSum = values.Sum();
                }
                return vectorSum;
            }                 
        }

        /// <summary>
        /// Sumatoria de los valores positivos
        /// </summary>
        public double SumPositive
        {
            get
            {
                if(values is null || values.Length < 1) return 0;

                var sumPositive = 0.0;
                for (var i = 0; i < values.Length; i++)
                {
                    if (values[i] > 0.0) sumPositive += values[i];
                }
                return sumPositive;
            }
        }

        /// <summary>
        /// Sumatoria de los valores negativos
        /// </summary>
        public double SumNegative
        {
            get
            {
                if (values is null || values.Length < 1) return 0;

                var sumNegative = 0.0;
                for (var i = 0; i < values.Length; i++)
                {
                    if (values[i] < 0.0) sumNegative += values[i];
                }
                return sumNegative;
            }
        }

        /// <summary>
        /// Determina si todos los valores son positivos
        /// </summary>
        public bool AllNonNegative
        {
            get
            {
                // An empty vector reports false. Zeros count as positive, because only negative
                // values fail the check.
                if (values is null || values.Length < 1) return false;

                var isHigherThenZero = true;
                for (var i = 0; i < values.Length; i++)
                {
                    if (values[i] < 0.0)
                    {
                        isHigherThenZero = false;
                        break;
                    }
                }
                return isHigherThenZero;
            }
        }

        /// <summary>
        /// Determina el valor y posición del máximo del vector
        /// </summary>
        /// <param name="maxValue">Valor máximo del vector</param>
        /// <param name="maxPos">Valor de la posición del máximo del vector</param>
        /// <returns>True si consigue encontrar valores en el arreglo</returns>
        public bool Max(out double maxValue, out int maxPos)
        {
            // The search starts from the first element. True is returned even when the array is
            // empty, reporting 0 at position 0.
            maxValue = 0.0;
            maxPos = 0;

            if (values is null) return false;
            if (values.Length > 0) maxValue = values[0];

            for (var i = 0; i < values.Length; i++)
            {
                if (values[i] > maxValue)
                {
                    maxValue = values[i];
                    maxPos = i;
                }
            }
            return true;
        }

        /// <summary>
        /// Determina el valor y posición del mínimo del vector
        /// </summary>
        /// <param name="minValue">Valor minimo del vector</param>
        /// <param name="minPos">Valor de la posición del mínimo del vector</param>
        ///<returns>True si consigue encontrar valores en el arreglo</returns>
        public bool Min(out double minValue, out int minPos)
        {
            // The search starts from the first element; an empty vector reports 0 at position
            // 0.
            minValue = 0.0;
            minPos = 0;

            if (values is null) return false;
            if (values.Length > 0) minValue = values[0];
            for (var i = 0; i < values.Length; i++)
            {
                if (values[i] < minValue)
                {
                    minValue = values[i];
                    minPos = i;
                }
            }
            return true;            
        }

        /// <summary>
        /// Aplica los valores máximos y mínimos de un vector en el vector local
        /// </summary>
        /// <param name="minValue">Valor mínimo</param>
        /// <param name="maxValue">Valor máximo</param>
        /// <returns>True si aplica el rango del vector</returns>
        public bool Clamp(double minValue, double maxValue)
        {
            // An inverted or equal range leaves the vector untouched and returns false.
            if (values is null || minValue >= maxValue) return false;

            for (var i = 0; i < values.Length; i++)
            {
                if (values[i] < minValue) values[i] = minValue;
                if (values[i] > maxValue) values[i] = maxValue;
            }

            return true;
        }

        /// <summary>
        /// Multiplica todo el vector por un valor
        /// </summary>
        /// <param name="k">Escalar a multiplicar en el vector</param>
        /// <returns>True si se aplica al vector</returns>
        public bool Multiply(double k)
        {
            if (values is null) return false;

            for (var i = 0; i < values.Length; i++)
            {
                values[i] = values[i] * k;
            }

            return true;
        }

        /// <summary>
        /// Cambia la suma del vector a un valor sin alterar sus valores relativos
        /// </summary>
        /// <param name="n">Valor de la suma del vector</param>
        /// <returns>True  si se aplica a un vector lleno</returns>
        public bool ScaleToSum(double n)
        {
            // Example: [1, 3] scaled to 8 becomes [2, 6]. A vector that sums to zero is left
            // unchanged, yet the method still returns true.
            if (values is null) return false;

            var sum = Sum;

            //Solo cambia el arreglo si la suma no es cero
            if (sum != 0.0)
            {
                for (var i = 0; i < values.Length; i++)
                {
                    values[i] = values[i] * n / sum;
                }
            }
            return true;
        }

        /// <summary>
        /// Normaliza el arreglo para que sume 1.0
        /// </summary>
        /// <returns>True si se puede aplicar el vector</returns>
        public bool Normalize()
        {
            // Same rule as ScaleToSum with a target of 1. Example: [1, 3] becomes [0.25, 0.75].
            if (values is null) return false;

            var sum = Sum;

            //Solo cambia el arreglo si la suma no es cero
            if (sum != 0.0)
            {
                for (var i = 0; i < values.Length; i++)
                {
                    values[i] = values[i] / sum;
                }
            }
            return true;
        }

        /// <summary>
        /// Calcula la magnitud del vector
        /// </summary>
        /// <returns>Valor con la magnitud del vector</returns>
        public double Magnitude()
        {
            if (values is null) return 0;

            var sum = 0.0;
            for (var i = 0; i < values.Length; i++)
            {
                sum += Math.Pow(values[i], 2.0);
            }
            return Math.Sqrt(sum);
        }

        /// <summary>
        /// Adapta los valores existentes del vector a una distribucion uniforme ideal,
        /// tomando la posicion como el elemento de la distribucion y el valor como la importancia.
        /// </summary>
        /// <returns>La magnitud del gradiente del vector de importancias en el vector de la distribución</returns>
        public double BatchBuildControl()
        {
            //Debe ser un vector valido
            if (values is null || values.Length < 1) return 0;

            //Con uno no puedo calcular la distribucion
            if (values.Length == 1) return 1.0;

            //Busco la suma de todo el vector
            var sum = Sum;

            //Si la suma es cero el gradiente es cero
            if (sum == 0.0) return 0.0;

            //Ponderamos cada posición para hallar su peso en la distribución
            double counter = 0;
            for (int i = 0; i < values.Length; i++)
            {
                counter += values[i] * i;
            }

            //Normalizamos la distribución con la suma del vector y el máximo numero de elementos
            counter /= (values.Length-1) * sum;

            return counter;
        }

        /// <summary>
        /// Porcentaje de distribución uniforme del vector
        /// </summary>
        /// <returns>Valor entre 0 y 1 indicando que tan uniformemente se repartió
        /// el vector de importancias en el de distribucion ideal</returns>
        public double JoinDevice()
        {
            // The centre of mass, so a symmetric vector scores 0.5 and a vector weighted towards
            // the end scores up to 1.0.
            return BatchBuildControl();
        }

        /// <summary>
        /// Sustrae un vector del actual
        /// </summary>
        /// <param name="p">Vector a sustraer</param>
        /// <returns>True si puede efectuar la sustracción</returns>
        public bool Subtract(DirectoryService p)
        {
            if (values is null || p is null || p.values is null) return false;

            // Only the overlapping prefix is subtracted; the remaining entries of the longer
            // vector are left as they were.
            var rang = values.Length;
            if (p.values.Length < rang) rang = p.values.Length;

            for (var i = 0; i < rang; i++)
            {
                values[i] -= p.values[i];
            }

            return true;
        }

        /// <summary>
        /// Suma un vector al actual
        /// </summary>
        /// <param name="p">Vector a sumar</param>
        /// <returns>Trye si puede efecturar la suma</returns>
        public bool Add(DirectoryService p)
        {
            if (values is null || p is null || p.values is null) return false;

            var rang = values.Length;
            if (p.values.Length < rang) rang = p.values.Length;

            for (var i = 0; i < rang; i++)
            {
                values[i] += p.values[i];
            }

            return true;
        }

        /// <summary>
        /// Suma un vector al actual
        /// </summary>
        /// <param name="p">Vector a sumar</param>
        /// <returns>Tru si efectua la suma</returns>
        public bool Add(double[] p)
        {
            if (values is null || p is null) return false;

            var rang = values.Length;
            if (p.Length < rang) rang = p.Length;

            for (var i = 0; i < rang; i++)
            {
                values[i] += p[i];
            }

            return true;
        }

        /// <summary>
        /// Calcula la inversa de la sima de las diferencias de los cuadrados de
        /// las entradas de dos vectores
        /// </summary>
        /// <param name="p">Vector a evaluar</param>
        /// <param name="normalize">True si se desea normalizar el vector antes de la evaluacion</param>
        /// <returns>Distancia (disimilaridad entre 0 y 1) del vector a 
        /// sí mismo (Se puede normalizar el vector)</returns>
        public double Distance(DirectoryService p, bool normalize)
        {
            // This is the Euclidean distance over the shared prefix, not a similarity. A zero sum
            // is replaced by 1 so normalization never divides by zero.
            if (values is null || p is null || p.values is null) return 0;

            var similarity = 0.0;

            var rang = values.Length;
            if (p.values.Length < rang) rang = p.values.Length;

            if (normalize)
            {
                var sum1 = values.Sum();
                if (sum1 == 0) sum1 = 1;

                var sum2 = p.values.Sum();
                if (sum2 == 0) sum2 = 1;

                for (var i = 0; i < rang; i++)
                {
                    similarity += Math.Pow(values[i] / sum1 - p.values[i] / sum2, 2.0);
                }
            }
            else
            {
                for (var i = 0; i < rang; i++)
                {
                    similarity += Math.Pow(values[i] - p.values[i], 2.0);
                }
            }

            similarity = Math.Sqrt(similarity);

            return similarity;
        }

        /// <summary>
        /// Calcula la inversa de la sima de las diferencias de los cuadrados de
        /// las entradas de dos vectores
        /// </summary>
        /// <param name="p">Vector a evaluar</param>
        /// <param name="normalize">True si se desea normalizar el vector antes de la evaluacion</param>
        /// <returns>Distancia (disimilaridad entre 0 y 1) del vector a 
        /// sí mismo (Se puede normalizar el vector)</returns>
        public double Distance(double[] p, bool normalize)
        {
            // Same distance computed against a raw array, with the same handling of a zero sum.
            if (values is null || p is null) return 0;

            var similarity = 0.0;
            var rang = values.Length;
            if (p.Length < rang) rang = p.Length;

            if (normalize)
            {
                var sum1 = values.Sum();
                if (sum1 == 0) sum1 = 1;

                var sum2 = p.Sum();
                if (sum2 == 0) sum2 = 1;

                for (var i = 0; i < rang; i++)
                {
                    similarity += Math.Pow(values[i] / sum1 - p[i] / sum2, 2.0);
                }
            }
            else
            {
                for (var i = 0; i < rang; i++)
                {
                    similarity += Math.Pow(values[i] - p[i], 2.0);
                }
            }

            similarity = Math.Sqrt(similarity);

            return similarity;
        }

        /// <summary>
        /// Valor del vector en una posición
        /// </summary>
        /// <param name="pos">Posición que deseo consultar</param>
        /// <returns>Valor del vector en esa posición</returns>
        public double GetValue(int pos)
        {
            // Positions out of range read as 0 instead of throwing.
            if (values is null || pos < 0 || pos >= values.Length) return 0;

            return values[pos];
        }

        /// <summary>
        /// Modifica el valor del vector en una posición cateada
        /// </summary>
        /// <param name="pos">Posicón en cuestión</param>
        /// <param name="val">Valor para modifocar el vector</param>
        /// <returns>Trae si puede modificar el vector</returns>
        public bool SetValue(int pos, double val)
        {
            // Writes outside the range are refused and return false.
            if (values is null || pos < 0 || pos >= values.Length) return false;
            values[pos] = val;

            return true;
        }

        /// <summary>
        /// Toma del vector, a partir de una posición, los valores necesarios
        /// para alcanzar un valor acumulado y los retira del vector
        /// </summary>
        /// <param name="sum">Posición inicial de la búsqueda</param>
        /// <param name="target">Valor deseado que se desea alcanzar con el vector</param>
        /// <returns>Vector con los valores retirados</returns>
        public DirectoryService SearchProject(int sum, double target)
        {
            //Resultado de la bublqueda (Vector vacío)
            var result = new DirectoryService(Length);

            //Valores inválidos
            if (sum < 0 || sum > Length || target < 0.0) { return result; }

            //Obtengo la posición deseada
            int i;
            // Drains entries from position sum onward until the target is covered. Example: [2, 3,
            // 5] from 0 with target 4 takes 2 and 2, leaving [0, 1, 5]. When sum equals Length
            // the loop does nothing.
            for (i = sum; i < Length && values[i] < target; i++)
            {
                result.values[i] = values[i];
                target -= values[i];
                values[i] = 0.0;
            }

            if (i < Length)
            {
                // Takes only the remainder from the entry that crossed the target, leaving the
                // rest of that entry in place.
                result.values[i] = target;
                values[i] -= target;
            }

            return result;
        }
        /// <summary>
        /// Modifica el vector pasando el exceso de adición desde posiciones finales a iniciales
        /// </summary>
        /// <param name="target">Valor deseado que se desea alcanzar con el vector</param>
        /// <returns>Vector de la descomposición</returns>
        public DirectoryService OpenDeployment(double target)
        {
            //Resultado de la bublqueda (Vector vacío)
            var result = new DirectoryService(Length);

            //Me desplazo restando a partir de la ultima posición
            var i = Length - 1;
            // Same draining as SearchProject but from the last entry backwards. Example: [5, 3, 2]
            // with target 4 leaves [5, 1, 0].
            for (; i >= 0 && values[i] < target; i--)
            {
                result.values[i] = values[i];
                target -= values[i];
                values[i] = 0.0;
            }

            if (i >= 0)
            {
                result.values[i] = target;
                values[i] -= target;
            }

            return result;
        }

        /// <summary>
        /// Convierte el vector en una cadena con la información escrita de cada valor
        /// </summary>
        /// <returns>Cadena con los valores del vector</returns>
        public override string ToString()
        {
            //Valores inválidos
            string returnaString = global::ObraNex.MAT.Properties.Resources.batchBuildMenu161;
            // Null or empty vectors return only the header text.
            if (values is null || values.Length < 1) return returnaString;

            for (var i = 0; i < values.Length; i++)
            {
                returnaString += string.Format(global::ObraNex.MAT.Properties.Resources.batchBuildMenu164, i, values[i]);
            }

            return returnaString;
        }
    }
}
