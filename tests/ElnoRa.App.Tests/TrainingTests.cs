/*
 * Drives the training screens: routines by weekday, exercise sets and supersets, the exercise
 * encyclopedia, diets, recorded classes and body measurements. Expected dates come from Day. The
 * measurement tests recompute IMC, basal metabolism and body fat in decimal from the seeded
 * values, so the screen must match those formulas to two decimals.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ElnoRa.App.Tests
{
    /// <summary>
    /// Routines, the exercise encyclopedia, diets, recorded classes and body measurements.
    /// </summary>
    public class TrainingTests : AppTest
    {
        public TrainingTests(Gym gym) : base(gym) { }

        [Fact]
        public void RoutineShowsTheDaysExercisesTheirSetsAndDetails()
        {
            // Sentadilla has no superset number: it is a single exercise all the same.
            gym.Datos.Rutinas[0]["Ejercicios"][1]["SuperSerie"] = null;
            Start(Martin);
            var rutinas = Do("tap Entrenamiento");
            InOrder(rutinas, "Rutina Hipertrofia · Vence el " + Day(20), "Rutina Inicial · Vencio el " + Day(-30));
            Assert.DoesNotContain("Rutina Anulada", rutinas);
            Do("tap Rutina Hipertrofia");
            Assert.Contains("Hidratate entre series.", Do("tap Ver Observaciones"));
            Do("tap Aceptar");

            var lunes = Do("tap LU");
            InOrder(lunes, "Press de banca", "Sentadilla", "Plancha", "Super Serie");
            // Exercises that share a superset number are grouped into one Super Serie row, so that
            // row appears exactly once.
            Assert.Single(Regex.Matches(lunes, "Super Serie"));
            var martes = Do("tap MA");
            InOrder(martes, "Press de banca", "Plancha", "Super Serie");
            Assert.DoesNotContain("Sentadilla", martes);

            InOrder(Do("tap Press de banca"), "Web: [https://www.youtube.com/watch?v=pressbanca1&t=5]",
                "Serie · 1 · Repeticion · 12 · Peso · 40 kg · Descanso (segundos) · 60", "Serie · 2 · Repeticion · 10 · Peso · 45 kg");
            var detalle = Do("tap Detalles Ejercicio");
            InOrder(detalle, "== Ejercicio Press de banca ==", "Musculos Principales", "Pectoral mayor", "Ejecución", "Errores Frecuentes", "Despegar la espalda del banco.");
            // Two backs leave the exercise detail and the exercise page and return to the Monday
            // list.
            Do("back");
            Do("back");
            var superSerie = Do("tap Super Serie");
            // The superset page lists each exercise in it with its own series and repetitions.
            InOrder(superSerie, "Curl de bíceps · Series: 1 · Repeticiones: 12", "Extensión de tríceps · Series: 1 · Repeticiones: 15");
        }

        [Fact]
        public void ExerciseRowsLabelSetsByRepetitionsOrTimeAndShowYoutubeThumbnails()
        {
            Start(Martin);
            Do("tap Entrenamiento");
            Do("tap Rutina Hipertrofia");
            var lunes = Do("tap LU");

            // Each row joins its set values with dashes. Two sets of 12 and 10 reps read 12-10,
            // and timed intervals read as minutes' seconds'', as in 1'30''. A YouTube link shows a
            // thumbnail made from the video id, and other exercises show their own image.
            InOrder(lunes,
                "Press de banca · Series: 2 · Repeticiones: 12-10", "Imagen: http://img.youtube.com/vi/pressbanca1/0.jpg",
                "Sentadilla · Series: 1 · Repeticiones: 15", "Imagen: http://img.youtube.com/vi/sentadilla2/0.jpg",
                "Plancha · Intervalos: 2 · Tiempos: 1'30''-0'45''", "Imagen: https://fotos.fenix.example/plancha.png");
            InOrder(Do("tap Plancha"), "Intervalo · 1 · Tiempo · 1'30''", "Intervalo · 2 · Tiempo · 0'45'' · Comentario · Sin levantar la cadera");
        }

        [Fact]
        public void EncyclopediaListsAGroupsExercisesWithALinkAndTheirDetail()
        {
            Start(Martin);
            InOrder(Do("tap Enciclopedia de Ejercicios"), "Pecho", "Piernas", "Abdominales", "Brazos");
            var pecho = Do("tap Pecho");
            Assert.Contains("Press de banca", pecho);
            // Only exercises with a link are listed for the group.
            Assert.DoesNotContain("Aperturas", pecho);

            InOrder(Do("tap Press de banca"), "== Ejercicio Press de banca ==", "Pectoral mayor", "Dorsal ancho");
        }

        [Fact]
        public void DietsListTheActiveOnesNewestFirstAndShowTheirBody()
        {
            Start(Martin);
            var dietas = Do("tap Nutricion");
            InOrder(dietas, "Plan Definición · Vence el " + Day(25), "Plan Volumen · Vencio el " + Day(-30));
            Assert.DoesNotContain("Plan Anulado", dietas);

            InOrder(Do("tap Plan Definición"), "Plan Definición", "Web: Desayuno Avena con frutas. Almuerzo Pollo con ensalada.");
            Do("back");
            Do("back");
            // Nutricion and Dietas must open the same list, compared from the first row on.
            Assert.Equal(From(dietas, "- "), From(Do("tap Dietas"), "- "));
        }

        [Fact]
        public void RecordedClassesOpenTheirVideo()
        {
            Start(Martin);
            var clases = Do("tap Clases Grabadas");
            InOrder(clases, "Clase de Spinning 45'", "Clase de Yoga");
            Assert.DoesNotContain("Pilates", clases);

            Assert.Contains("Web: https://videos.fenix.example/clases/yoga.mp4", Do("tap Clase de Yoga"));
        }

        [Fact]
        public void MeasurementsListNewestFirstAndShowTheFormulas()
        {
            Start(Martin);
            Do("tap menú");
            var lista = Do("tap Medidas Corporales");
            InOrder(lista, "- [4] " + Day(-2), "- [5] " + Day(-30));
            Assert.DoesNotContain(Day(-1), lista);

            var medida = Do("tap " + Day(-2));

            // IMC is weight over height in metres squared: 76 / (1.75 × 1.75) = 76 / 3.0625 ≈
            // 24.82, which falls in the band labelled Normal.
            var imc = 76m / (1.75m * 1.75m);
            // Age is the whole number of days since birth divided by 365, so leap days are ignored
            // and the result can differ from the calendar age near a birthday.
            var edad = DateTime.Now.Subtract(new DateTime(1990, 5, 10)).Days / 365;
            // Basal metabolism is 10×76 + 6.25×175 − 5×age + 5, which gives the literals 760 and
            // 1137.5. Body fat is 1.2×IMC + 0.23×age − 10.8 − 5.4. Every figure uses N2, so it has
            // two decimals in the current culture.
            InOrder(medida, "Medidas tomadas el dia " + Day(-2), "Peso: 76 kg", "Altura: 175 cm", "IMC: " + imc.ToString("N2"), "(Normal)",
                "Metabolismo Basal: " + (760m + 1137.5m - 5 * edad + 5).ToString("N2"), "Cintura: 86 cm", "Cuello: 39 cm", "Cadera: 98 cm",
                "Indice Grasa Corporal: " + (1.2m * imc + 0.23m * edad - 10.8m - 5.4m).ToString("N2") + "%", "Observaciones: Buen avance");
        }

        [Fact]
        public void AnImcAboveTheNormalBandIsOverweight()
        {
            Start(Martin);
            Do("tap menú");
            Do("tap Medidas Corporales");

            var medida = Do("tap " + Day(-30));

            // 82 / 3.0625 ≈ 26.78, above the Normal band, so the label is Sobrepeso.
            Assert.Contains("IMC: " + (82m / (1.75m * 1.75m)).ToString("N2"), medida);
            Assert.Contains("(Sobrepeso)", medida);
        }

        [Fact]
        public void WithoutRecordsTheListsSayNothingWasFound()
        {
            Start(Diego);
            // Diego has no routines, diets or measurements, so each list shows its empty message.
            Assert.Contains("No se han Encontrado Rutinas Asignadas", Do("tap Entrenamiento"));
            Do("back");
            Assert.Contains("No se han Encontrado Dietas Asignadas", Do("tap Dietas"));
            Do("tap menú");
            Assert.Contains("No se han Encontrado Medidas Corporales Cargadas", Do("tap Medidas Corporales"));
        }
    }
}
