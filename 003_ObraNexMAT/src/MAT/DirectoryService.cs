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
        public double[] containerSet;

        /// <summary>
        /// Inicillizacion de un nuevo vector
        /// </summary>
        public DirectoryService()
        {
            containerSet = new double[1];
        }

        /// <summary>
        /// Inicillizacion a partir de otro vector
        /// </summary>
        /// <param name="dataSet">Vector base</param>
        public DirectoryService(DirectoryService dataSet)
        {
            if (dataSet is null || dataSet.containerSet is null)
            {
                containerSet = new double[1];
                return;
            }            
            // Clones the array so the two vectors never share their storage.
            containerSet = (double[])dataSet.containerSet.Clone();
        }

        /// <summary>
        /// Inicialización aparitr de un arrego de doubles
        /// </summary>
        /// <param name="dataSet">Array donde está la información</param>
        public DirectoryService(double[] dataSet)
        {
            if (dataSet is null)
            {
                containerSet = new double[1];
                return;
            }
            containerSet = (double[])dataSet.Clone();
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
                containerSet = new double[dim];
                return;
            }
            containerSet = new double[1];
        }

        /// <summary>
        /// Tamaño del arreglo
        /// </summary>
        public int BuildPage
        {
            get
            {
                if (containerSet is null) maxLength = 0;
                else
                {
                    maxLength = containerSet.Length;
                }
                return maxLength;
            }
            // Negative values are ignored. Any accepted value replaces the whole array with zeros.
            set
            {
                if (value >= 0)
                {
                    containerSet = new double[value];
                    maxLength = value;
                }
            }
        }

        /// <summary>
        /// Suma del arreglo
        /// </summary>
        public double AddNetwork
        {
            // Recomputed on every read; null counts as 0.
            get
            {
                if(containerSet is null) vectorSum = 0.0;
                else
                {
                    vectorSum = containerSet.Sum();
                }
                return vectorSum;
            }                 
        }

        /// <summary>
        /// Sumatoria de los valores positivos
        /// </summary>
        public double UncheckContext
        {
            get
            {
                if(containerSet is null || containerSet.Length < 1) return 0;

                var sumPositive = 0.0;
                for (var i = 0; i < containerSet.Length; i++)
                {
                    if (containerSet[i] > 0.0) sumPositive += containerSet[i];
                }
                return sumPositive;
            }
        }

        /// <summary>
        /// Sumatoria de los valores negativos
        /// </summary>
        public double Disconnect
        {
            get
            {
                if (containerSet is null || containerSet.Length < 1) return 0;

                var sumNegative = 0.0;
                for (var i = 0; i < containerSet.Length; i++)
                {
                    if (containerSet[i] < 0.0) sumNegative += containerSet[i];
                }
                return sumNegative;
            }
        }

        /// <summary>
        /// Determina si todos los valores son positivos
        /// </summary>
        public bool LoadPciture
        {
            get
            {
                // An empty vector reports false. Zeros count as positive, because only negative
                // values fail the check.
                if (containerSet is null || containerSet.Length < 1) return false;

                var isHigherThenZero = true;
                for (var i = 0; i < containerSet.Length; i++)
                {
                    if (containerSet[i] < 0.0)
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
        public bool HideSolution(out double maxValue, out int maxPos)
        {
            // The search starts from the first element. True is returned even when the array is
            // empty, reporting 0 at position 0.
            maxValue = 0.0;
            maxPos = 0;

            if (containerSet is null) return false;
            if (containerSet.Length > 0) maxValue = containerSet[0];

            for (var i = 0; i < containerSet.Length; i++)
            {
                if (containerSet[i] > maxValue)
                {
                    maxValue = containerSet[i];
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
        public bool FindTreeNode(out double minValue, out int minPos)
        {
            // The search starts from the first element; an empty vector reports 0 at position
            // 0.
            minValue = 0.0;
            minPos = 0;

            if (containerSet is null) return false;
            if (containerSet.Length > 0) minValue = containerSet[0];
            for (var i = 0; i < containerSet.Length; i++)
            {
                if (containerSet[i] < minValue)
                {
                    minValue = containerSet[i];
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
        public bool OpenImage(double minValue, double maxValue)
        {
            // An inverted or equal range leaves the vector untouched and returns false.
            if (containerSet is null || minValue >= maxValue) return false;

            for (var i = 0; i < containerSet.Length; i++)
            {
                if (containerSet[i] < minValue) containerSet[i] = minValue;
                if (containerSet[i] > maxValue) containerSet[i] = maxValue;
            }

            return true;
        }

        /// <summary>
        /// Multiplica todo el vector por un valor
        /// </summary>
        /// <param name="k">Escalar a multiplicar en el vector</param>
        /// <returns>True si se aplica al vector</returns>
        public bool SaveDisk(double k)
        {
            if (containerSet is null) return false;

            for (var i = 0; i < containerSet.Length; i++)
            {
                containerSet[i] = containerSet[i] * k;
            }

            return true;
        }

        /// <summary>
        /// Cambia la suma del vector a un valor sin alterar sus valores relativos
        /// </summary>
        /// <param name="n">Valor de la suma del vector</param>
        /// <returns>True  si se aplica a un vector lleno</returns>
        public bool SortEmulator(double n)
        {
            // Example: [1, 3] scaled to 8 becomes [2, 6]. A vector that sums to zero is left
            // unchanged, yet the method still returns true.
            if (containerSet is null) return false;

            var sum = AddNetwork;

            //Solo cambia el arreglo si la suma no es cero
            if (sum != 0.0)
            {
                for (var i = 0; i < containerSet.Length; i++)
                {
                    containerSet[i] = containerSet[i] * n / sum;
                }
            }
            return true;
        }

        /// <summary>
        /// Normaliza el arreglo para que sume 1.0
        /// </summary>
        /// <returns>True si se puede aplicar el vector</returns>
        public bool FreePackage()
        {
            // Same rule as SortEmulator with a target of 1. Example: [1, 3] becomes [0.25, 0.75].
            if (containerSet is null) return false;

            var sum = AddNetwork;

            //Solo cambia el arreglo si la suma no es cero
            if (sum != 0.0)
            {
                for (var i = 0; i < containerSet.Length; i++)
                {
                    containerSet[i] = containerSet[i] / sum;
                }
            }
            return true;
        }

        /// <summary>
        /// Calcula la magnitud del vector
        /// </summary>
        /// <returns>Valor con la magnitud del vector</returns>
        public double DetachDrive()
        {
            if (containerSet is null) return 0;

            var sum = 0.0;
            for (var i = 0; i < containerSet.Length; i++)
            {
                sum += Math.Pow(containerSet[i], 2.0);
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
            if (containerSet is null || containerSet.Length < 1) return 0;

            //Con uno no puedo calcular la distribucion
            if (containerSet.Length == 1) return 1.0;

            //Busco la suma de todo el vector
            var sum = AddNetwork;

            //Si la suma es cero el gradiente es cero
            if (sum == 0.0) return 0.0;

            //Ponderamos cada posición para hallar su peso en la distribución
            double counter = 0;
            for (int i = 0; i < containerSet.Length; i++)
            {
                counter += containerSet[i] * i;
            }

            //Normalizamos la distribución con la suma del vector y el máximo numero de elementos
            counter /= (containerSet.Length-1) * sum;

            return counter;
        }

        /// <summary>
        /// Porcentaje de distribución uniforme del vector
        /// </summary>
        /// <returns>Valor entre 0 y 1 indicando que tan uniformemente se repartió
        /// el vector de importancias en el de distribucion ideal</returns>
        public double JoinDevice()
        {
            // Doubles the centre of mass, so a symmetric vector scores 1.0 and a vector weighted
            // towards the end scores up to 2.0.
            return BatchBuildControl() * 2;
        }

        /// <summary>
        /// Sustrae un vector del actual
        /// </summary>
        /// <param name="p">Vector a sustraer</param>
        /// <returns>True si puede efectuar la sustracción</returns>
        public bool FormatLine(DirectoryService p)
        {
            if (containerSet is null || p is null || p.containerSet is null) return false;

            // Only the overlapping prefix is subtracted; the remaining entries of the longer
            // vector are left as they were.
            var rang = containerSet.Length;
            if (p.containerSet.Length < rang) rang = p.containerSet.Length;

            for (var i = 0; i < rang; i++)
            {
                containerSet[i] -= p.containerSet[i];
            }

            return true;
        }

        /// <summary>
        /// Suma un vector al actual
        /// </summary>
        /// <param name="p">Vector a sumar</param>
        /// <returns>Trye si puede efecturar la suma</returns>
        public bool DetachServer(DirectoryService p)
        {
            if (containerSet is null || p is null || p.containerSet is null) return false;

            var rang = containerSet.Length;
            if (p.containerSet.Length < rang) rang = p.containerSet.Length;

            for (var i = 0; i < rang; i++)
            {
                containerSet[i] += p.containerSet[i];
            }

            return true;
        }

        /// <summary>
        /// Suma un vector al actual
        /// </summary>
        /// <param name="p">Vector a sumar</param>
        /// <returns>Tru si efectua la suma</returns>
        public bool DetachServer(double[] p)
        {
            if (containerSet is null || p is null) return false;

            var rang = containerSet.Length;
            if (p.Length < rang) rang = p.Length;

            for (var i = 0; i < rang; i++)
            {
                containerSet[i] += p[i];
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
        public double RebuildFunction(DirectoryService p, bool normalize)
        {
            // This is the Euclidean distance over the shared prefix, not a similarity. A zero sum
            // is replaced by 1 so normalization never divides by zero.
            if (containerSet is null || p is null || p.containerSet is null) return 0;

            var similarity = 0.0;

            var rang = containerSet.Length;
            if (p.containerSet.Length < rang) rang = p.containerSet.Length;

            if (normalize)
            {
                var sum1 = containerSet.Sum();
                if (sum1 == 0) sum1 = 1;

                var sum2 = p.containerSet.Sum();
                if (sum2 == 0) sum2 = 1;

                for (var i = 0; i < rang; i++)
                {
                    similarity += Math.Pow(containerSet[i] / sum1 - p.containerSet[i] / sum2, 2.0);
                }
            }
            else
            {
                for (var i = 0; i < rang; i++)
                {
                    similarity += Math.Pow(containerSet[i] - p.containerSet[i], 2.0);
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
        public double RebuildFunction(double[] p, bool normalize)
        {
            // Same distance computed against a raw array, with the same handling of a zero sum.
            if (containerSet is null || p is null) return 0;

            var similarity = 0.0;
            var rang = containerSet.Length;
            if (p.Length < rang) rang = p.Length;

            if (normalize)
            {
                var sum1 = containerSet.Sum();
                if (sum1 == 0) sum1 = 1;

                var sum2 = p.Sum();
                if (sum2 == 0) sum2 = 1;

                for (var i = 0; i < rang; i++)
                {
                    similarity += Math.Pow(containerSet[i] / sum1 - p[i] / sum2, 2.0);
                }
            }
            else
            {
                for (var i = 0; i < rang; i++)
                {
                    similarity += Math.Pow(containerSet[i] - p[i], 2.0);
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
        public double OrderDrive(int pos)
        {
            // Positions out of range read as 0 instead of throwing.
            if (containerSet is null || pos < 0 || pos >= containerSet.Length) return 0;

            return containerSet[pos];
        }

        /// <summary>
        /// Modifica el valor del vector en una posición cateada
        /// </summary>
        /// <param name="pos">Posicón en cuestión</param>
        /// <param name="val">Valor para modifocar el vector</param>
        /// <returns>Trae si puede modificar el vector</returns>
        public bool SelectNode(int pos, double val)
        {
            // Writes outside the range are refused and return false.
            if (containerSet is null || pos < 0 || pos >= containerSet.Length) return false;
            containerSet[pos] = val;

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
            var result = new DirectoryService(BuildPage);

            //Valores inválidos
            if (sum < 0 || sum > BuildPage || target < 0.0) { return result; }

            //Obtengo la posición deseada
            int i;
            // Drains entries from position sum onward until the target is covered. Example: [2, 3,
            // 5] from 0 with target 4 takes 2 and 2, leaving [0, 1, 5]. When sum equals BuildPage
            // the loop does nothing.
            for (i = sum; i < BuildPage && containerSet[i] < target; i++)
            {
                result.containerSet[i] = containerSet[i];
                target -= containerSet[i];
                containerSet[i] = 0.0;
            }

            if (i < BuildPage)
            {
                // Takes only the remainder from the entry that crossed the target, leaving the
                // rest of that entry in place.
                result.containerSet[i] = target;
                containerSet[i] -= target;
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
            var result = new DirectoryService(BuildPage);

            //Me desplazo restando a partir de la ultima posición
            var i = BuildPage - 1;
            // Same draining as SearchProject but from the last entry backwards. Example: [5, 3, 2]
            // with target 4 leaves [5, 1, 0].
            for (; i >= 0 && containerSet[i] < target; i--)
            {
                result.containerSet[i] = containerSet[i];
                target -= containerSet[i];
                containerSet[i] = 0.0;
            }

            if (i >= 0)
            {
                result.containerSet[i] = target;
                containerSet[i] -= target;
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
            if (containerSet is null || containerSet.Length < 1) return returnaString;

            for (var i = 0; i < containerSet.Length; i++)
            {
                returnaString += string.Format(global::ObraNex.MAT.Properties.Resources.batchBuildMenu164, i, containerSet[i]);
            }

            return returnaString;
        }
    }
}
