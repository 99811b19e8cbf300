using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace MAT
{
    /// <summary>
    /// Plans one period by spreading the movable trainings over the chosen days, scoring candidate
    /// layouts and keeping the one with the lowest score. Not thread safe: the random generator is
    /// shared across all instances.
    /// </summary>
    public class StreamHelper
    {
        private List<DayOfWeek> selectedDays;
        private int maxTrainingPerDay;
        private ConsoleReport console;
        private DialogOptions template;
        private LineStream daysDict;
        private int maxDays;
        private DateTime startPlanningDay;
        /// <summary>
        /// Lower bound on how much a day template may already hold before DistributeUniformly skips it;
        /// it also sets the divisor that turns the remaining load into a count of days needed.
        /// </summary>
        private double expectedGradient = 0.01;
        private string logText = string.Empty;
        private static Random randomGenerator = new Random();

        /// <summary>
        /// Number of calendar days in the period, counted from StartPlanningDay; the constructor sets it
        /// to 7.
        /// </summary>
        public int MaxDays { get => maxDays; set => maxDays = value; }

        /// <summary>
        /// Obtiene o establece los dias en los que deseo que se realice la distribucion uniforme
        /// </summary>
        public List<DayOfWeek> SelectedDays { get => selectedDays; set => selectedDays = new List<DayOfWeek>(value); }

        /// <summary>
        /// Obtiene o establece el numero maximo de entrenamientos por dia
        /// </summary>
        public int MaxTrainingPerDay { get => maxTrainingPerDay;
            // Any value below 1 is stored as 1, so at least one training per day is always
            // allowed.
            set
            {
                if (value < 1)
                {
                    maxTrainingPerDay = 1;
                }
                else maxTrainingPerDay = value;
            }
    }

        /// <summary>
        /// Obtiene o establece la fecha de poner los entrenbamientos
        /// </summary>
        public DateTime StartPlanningDay { get => startPlanningDay; set => startPlanningDay = value; }

        /// <summary>
        /// Obtiene o estable la consola para anotar los registros
        /// </summary>
            public ConsoleReport Console { get => console; set => console = value; }

        /// <summary>
        /// Obtiene o establece la magnitud esperada del gradiente
        /// </summary>
        public double ExpectedGradient { get => expectedGradient; set => expectedGradient = value; }

        /// <summary>
        /// Obtiene o establece la plantilla con los entrenamiento
        /// </summary>
        public DialogOptions Template { get => template; set => template = value; }

        /// <summary>
        /// Obtiene o establece el diccionario de los días en los que puedo colocar entrenamientos y su importancia
        /// </summary>
        public LineStream DaysDict { get => daysDict; set => daysDict = value; }

        /// <summary>
        /// Obtiene o establece el texto generado por el algoritmo
        /// </summary>
        public string LogText { get => logText; set => logText = value; }


        /// <summary>
        /// By default the period is seven days starting at the current moment.
        /// </summary>
        public StreamHelper()
        {
            maxDays = 7;
            startPlanningDay = DateTime.Now;
        }

        /// <summary>
        /// Returns false when the template has no trainings to place, and true once the best layout
        /// has been written back into the day registry. The registry is rebuilt on every call, so
        /// earlier results are not kept.
        /// </summary>
        public bool Distribute(bool showOnlyUnassigned)
        {
            var warningMessage = string.Empty;
            daysDict = new LineStream() { TageAnzahl = maxDays, StartDatum = startPlanningDay };

            //Lleno el diccionario con los entrenamientos existentes
            daysDict.InitTage();

            //Se realizo la distribucion pero no habia entrenamientos para distribuir
            if (template is null || template.Einheiten is null || template.Einheiten.Count < 1)
            {
                return false;
            }

            // Checked again here because the field can be changed directly inside the class
            // without going through the property setter.
            if (maxTrainingPerDay < 1) { maxTrainingPerDay = 1; }

            //Construyo un objeto template para la nueva distribucion
            DialogOptions baseTemplate = new DialogOptions();

            //Anado los entrenamientos fijados a la plantilla y los nuevos al diccionario
            foreach (TrainingEinheitModel training in template.Einheiten)
            {
                if (training is null) continue;

                // Trainings that are movable and modifiable are the ones to distribute; any other
                // training stays on its own weekday in the registry.
                if (training.Moveable && training.ModifyAble)
                {
                    baseTemplate.Add(training);
                    continue;
                }

                // Fixed trainings dated before today are dropped unless showOnlyUnassigned is set.
                if (!showOnlyUnassigned && training.PlanedDateTime.Date < DateTime.Now.Date)
                {
                    continue;
                }

                daysDict.AddToTag(training.PlanedDateTime.DayOfWeek, training);
            }

            // Must run after every movable training has been added, because SummeWE on
            // baseTemplate is read later to work out how many days are needed.
            baseTemplate.Recalculate(true);

            //Cierro el diccionario para que no se pueda modificar durante el algoritmo genetico.
            daysDict.UpdateSummary();

            //Si no hay dias seleccionados uso los dias por defecto
            if (selectedDays is null || selectedDays.Count < 1)
            {
                // An empty or null selection falls back to Monday, Wednesday and Friday. The loop
                // below relies on selectedDays not being null.
                SetDefaultDays();
            }

            //Calculo la media de duración de los entrenamientos existentes
            var averageGradient = 0.0;

            var dayTemplates = new List<DialogOptions>();
            DialogOptions currentTemplate = null;

            var day = DayOfWeek.Monday;

            //Por cada dia del calendario busco una plantilla para reutilizar o genero una nueva.
            for (int i = 0; i < daysDict.TageAnzahl; i++)
            {
                // Index i is a day offset from startPlanningDay, not a weekday.
                currentTemplate = daysDict.GetTag(i);

                //Si hay una plantilla de ese dia debo guardarla y anadir su gradiente a la media
                if (currentTemplate != null)
                {
                    //Solo guardo las plantillas de hoy en adelante
                    var daysDiff = this.startPlanningDay.Date + TimeSpan.FromDays(i);

                    // Past days still add to the load total, but only today and later days are
                    // offered as targets.
                    if (daysDiff >= DateTime.Now.Date)
                    {
                        dayTemplates.Add(currentTemplate);
                    }

                    currentTemplate.BatchBuildControl = i;
                    averageGradient += currentTemplate.SummeWE;
                }
                else
                {
                    // Converts the offset to a weekday. Example: a planning start on a Thursday
                    // (4) with i = 5 gives (5 + 4) % 7 = 2, which is Tuesday.
                    day = (DayOfWeek)((i + (int)this.startPlanningDay.DayOfWeek) % 7);

                    if (selectedDays.Contains(day))
                    {
                        //Si no hay plantilla pero el dia es seleccionado creo una nuevo y la guardo
                        currentTemplate = new DialogOptions();
                        currentTemplate.BatchBuildControl = i;
                        dayTemplates.Add(currentTemplate);
                    }
                }
            }

            // Guards the division on the next line against zero and negative values.
            if (expectedGradient <= 0.0) { expectedGradient = 0.01; }
            // Example: a new load of 0.05, an existing load of 0.02 and a ratio of 0.01 give
            // Ceiling(3.0) = 3 days needed.
            var weeksNeed = (int)Math.Ceiling((baseTemplate.SummeWE - averageGradient) / expectedGradient);
            var daysFree = dayTemplates.Count;

            //No hay dias suficientes para los entrenamientos
            if (daysFree < weeksNeed)
            {
                // The value is capped and a warning is logged, but weeksNeed is not used again
                // after this point.
                weeksNeed = daysFree;
                warningMessage = global::ObraNex.MAT.Properties.Resources.batchBuildMenu99;
                this.logText += warningMessage;
                console?.addTextNextLine(warningMessage, ConsoleReport.LinePriority.Caution);
            }

            //Genero la distribucion uniforme
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // Both lists start as deep copies of the day templates, so the result is still valid
            // when neither search branch finds a better layout.
            var bestOrganism = DeepCopy(dayTemplates);
            var newOrganism = DeepCopy(dayTemplates);

            var trainings = new List<TrainingEinheitModel>(baseTemplate.Einheiten);

            var evalAct= 0.0;
            var evalMin= Double.MaxValue;

            // Exhaustive search builds days^trainings layouts and holds them all in memory at once.
            // Example: 6 days and 10 trainings give 6^10, about 60 million, which is above the
            // limit, so 100 random shuffles are scored instead.
            if (Math.Pow(dayTemplates.Count, trainings.Count) > 99999.0) //Si hay demasiadas combinaciones, pruebo distribuciones aleatorias
            {
                for (var i = 0; i < 100; i++)
                {
                    // Shuffles the list in place on each pass, so the greedy placement in
                    // DistributeUniformly produces a different layout every time.
                    Shuffle(trainings);

                    newOrganism = DistributeUniformly(dayTemplates, trainings);
                    evalAct = Evaluate(newOrganism);

                    if (evalAct < evalMin)
                    {
                        evalMin=evalAct;
                        bestOrganism = newOrganism;
                    }
                }

            }
            else//Busco la mejor solucion posible con repetición
            {
                // A null result from BuildAllDistributions, which happens when there are no day
                // templates, is treated as no candidates.
                foreach(var organism in BuildAllDistributions(newOrganism,trainings) ?? new List<List<DialogOptions>>())
                {
                    if(organism is null) { continue; }

                    evalAct = Evaluate(organism);

                    if (evalAct < evalMin)
                    {
                        evalMin = evalAct;
                        bestOrganism = organism;
                    }
                }
            }


            stopWatch.Stop();
            warningMessage = string.Format(global::ObraNex.MAT.Properties.Resources.batchBuildMenu102, trainings.Count, bestOrganism.Count, stopWatch.ElapsedMilliseconds);
            this.logText += warningMessage;
            console?.addTextNextLine(warningMessage, ConsoleReport.LinePriority.AddTry);

            //Reemplazo las plantillas existentes por las nuevas guardadas en la mejor solucion
            foreach(var dayTemplate in bestOrganism)
            {
                // Runs on every template in the winning layout before any of them is written back
                // into the registry.
                dayTemplate?.SortByWinkel();
            }

            foreach (DialogOptions steadyTemplate in bestOrganism)
            {
                // Each template goes back to the day offset stored in its BatchBuildControl.
                var failOrganism = daysDict.SetTag(steadyTemplate.BatchBuildControl, steadyTemplate);
            }

            //Cierro el diccionario para que no se pueda modificar afuera del algoritmo
            daysDict.UpdateSummary();

            return true;
        }

        /// <summary>
        /// Habilita el registro de plantillas en los días por defecto
        /// </summary>
        private void SetDefaultDays()
        {
            selectedDays = new List<DayOfWeek>();

            selectedDays.Add(DayOfWeek.Monday);
            selectedDays.Add(DayOfWeek.Wednesday);
            selectedDays.Add(DayOfWeek.Friday);
        }

        /// <summary>
        /// Copia profundamente una lista de <see cref="DialogOptions"/>
        /// </summary>
        /// <param name="dataSet">Lista con plantillas</param>
        /// <returns>Copia en orden de las plantillas existentes</returns>
        private List<DialogOptions> DeepCopy(List<DialogOptions> dataSet)
        {
            // Null entries are dropped, so the copy can be shorter than the source list and its
            // indices may not line up with it.
            var newArray = new List<DialogOptions>();
            if (dataSet is null || dataSet.Count < 1) return newArray;

            foreach (var node in dataSet)
            {
                if (node != null) newArray.Add(new DialogOptions(node));
            }

            return newArray;
        }

        /// <summary>
        /// Distribuye aleatoria y uniformemente una lista de entrenamientos en una lista de plantillas de dias de entrenamiento
        /// </summary>
        /// <param name="baseOrganism">Organismo en el que se ponen los entrenamientos</param>
        /// <param name="trainings">Lista de entrenamientos a distribuir</param>
        /// <returns>Organismo con los entrenamientos distribuidos</returns>
        private List<DialogOptions> DistributeUniformly(List<DialogOptions> baseOrganism, List<TrainingEinheitModel> trainings)
        {
            var newOrganism = DeepCopy(baseOrganism);

            int dayIndex = 0;
            int countDays = 0;

            foreach (var training in trainings)
            {
                if (training is null) continue;

                countDays = 0;

                // Skips days whose load is above expectedGradient or that already hold
                // maxTrainingPerDay trainings, and wraps around the list.
                // After one full lap with no free day, the training is not placed.
                while (countDays < newOrganism.Count && (newOrganism[dayIndex].SummeWE > expectedGradient || newOrganism[dayIndex].Einheiten.Count >= maxTrainingPerDay))
                {
                    dayIndex = (dayIndex + 1) % newOrganism.Count;
                    countDays++;
                }

                if (countDays < newOrganism.Count)
                {
                    newOrganism[dayIndex].Add(training);
                    // Moving three days ahead after each placement spreads consecutive trainings
                    // apart instead of stacking them on neighbouring days.
                    dayIndex = (dayIndex + 3) % newOrganism.Count;
                }
            }

            return newOrganism;
        }

        /// <summary>
        /// Cwra nuevos organismos anadiéndole a un organismo base los entrenos de la lista de entrenos 
        /// </summary>
        /// <param name="baseOrganism">Organismo de plantillas al que se le quiere anadir entremanietos</param>
        /// <param name="trainings">Lista de entremanietos que se quiere distribuir</param>
        /// <returns>Lisa de nuevo organimossiHabilitado con los entrenos distribuidos en todas las formas posibles</returns>
        private List<List<DialogOptions>> BuildAllDistributions(List<DialogOptions> baseOrganism, List<TrainingEinheitModel> trainings)
        {
            // Returns null rather than an empty list; the caller handles this with ??.
            if (baseOrganism is null || baseOrganism.Count < 1) return null;

            var finalSets = new List<List<DialogOptions>>();

            //Entrenos vacios
            var emptyTrainings = new List<DialogOptions>(baseOrganism);
            // The first seed is a shallow copy that shares its template objects with baseOrganism.
            // Only the day that receives a training is cloned.
            finalSets.Add(emptyTrainings);

            if(trainings is null || trainings.Count < 1) return finalSets;

            var solutionSets= new List<List<DialogOptions>>();

            foreach (var training in trainings)
            {
                if (training != null)
                {
                    foreach (var organism in finalSets)
                    {
                        if (organism is null) continue;

                        if (organism.Count > 0)
                        {
                            var placed = false;
                            for (int dayIndex = 0; dayIndex < organism.Count; dayIndex++)
                            {
                                if (organism[dayIndex].Einheiten.Count >= maxTrainingPerDay) continue;

                                // Every existing layout branches into one new layout per day with
                                // room, so n trainings over d days give at most d^n results.
                                var trainingSet = new List<DialogOptions>(organism);
                                var newOptions = new DialogOptions(organism[dayIndex]);

                                newOptions.Add(training);
                                trainingSet[dayIndex] = newOptions;

                                solutionSets.Add(trainingSet);
                                placed = true;
                            }

                            if (!placed) solutionSets.Add(organism);
                        }
                    }
                }

                // Null trainings still trigger this swap, and because solutionSets is empty in
                // that case, all results are cleared.
                finalSets = new List<List<DialogOptions>>(solutionSets);
                solutionSets.Clear();
            }

            return finalSets;
        }

        /// <summary>
        /// Reordena un array de entrenamiento para eliminar la tendencia que tiene el user a poner los 
        /// entrenamientos más dificiles al principio 
        /// </summary>
        /// <param name="dataSet">Array de entrenos que quiero mezclar</param>
        private void Shuffle(List<TrainingEinheitModel> dataSet)
        {
            // This is a Fisher–Yates shuffle done in place. Lists with zero or one element are
            // left unchanged.
            if (dataSet is null) return;

            int currentIndex = dataSet.Count;
            int randomIndex;
            TrainingEinheitModel tempTraining = null;

            while (currentIndex > 1)
            {
                currentIndex--;
                randomIndex = randomGenerator.Next(currentIndex + 1);
                tempTraining = dataSet[randomIndex];
                dataSet[randomIndex] = dataSet[currentIndex];
                dataSet[currentIndex] = tempTraining;
            }
        }

        /// <summary>
        /// Evalua la lista de plantillas como una partícula de funcion objetivo y regresa el resultado de la evaluación
        /// </summary>
        /// <param name="dataSet">Lista de plantillas que quiero evaluar</param>
        /// <returns>Resultado de evaluar la lista de plantillas</returns>
        private double Evaluate(List<DialogOptions> dataSet)
        {
            // A lower score is better. Empty input returns the maximum value so it can never be
            // chosen as the best layout.
            if(dataSet is null || dataSet.Count < 1) return Double.MaxValue;

            var meanAll = 0.0;
            var nCount = 0;
            foreach (var node in dataSet)
            {
                if (node is null) continue;
                meanAll += node.SummeWE;
                nCount++;
            }

            // A layout with no load at all is rejected outright, which also prevents dividing by
            // zero below.
            if (meanAll == 0.0) return Double.MaxValue;

            double meanCycle = 1.0;
            if (nCount > 0)
            {
                meanCycle = meanAll / nCount;
            }

            double deviation = 0.0;

            foreach (var node in dataSet)
            {
                if (node is null) continue;
                deviation += Math.Pow(node.SummeWE - meanCycle, 2.0);
            }

            // The spread is divided by the total load, not the mean. Example: loads 1, 2 and 3
            // give sqrt(2)/6, about 0.236.
            var stdDeviation = Math.Sqrt(deviation) / meanAll;

            nCount = 0;
            var trainingsAvg = 0.0;

            //Evalua cuantos entrenamientos hay en las plantillas
            foreach (var node in dataSet)
            {
                if (node is null) continue;
                trainingsAvg += node.MeanKatVerteilungDistance();
            }

            // Values of 1 or less are raised to 1 so the reciprocal stays finite and is at most 1.
            if (trainingsAvg <= 1.0) trainingsAvg = 1.0; //Si no hay entrenamientos, pierde

            // The first term rewards balance and the second rewards placing more trainings.
            // Example: 0.236 + 1/4 = 0.486.
            double fitness = stdDeviation + 1.0 / (trainingsAvg);

            return fitness;
        }       
    }
}
