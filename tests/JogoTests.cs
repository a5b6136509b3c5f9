// One test a job of shared/jobs.md, through the scenes that the host in example/ makes, then the
// rules that the jobs rest on. The game is one world in one process, as in Unity: the tests run one
// after another in it, each from a launch of scene 0, with a PlayerPrefs file of their own.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JogoTests
{
    /// <summary>
    /// The two lists differ only in the toggle step. Each picks touch or tilt control in Options,
    /// comes back, starts a run, then waits 0.1 s, which is five frames of 0.02 s.
    /// </summary>
    static readonly string[] Toque = { "click Options", "wait 0.1", "toggle off", "click Back", "click Play", "wait 0.1" };
    static readonly string[] Inclinar = { "click Options", "wait 0.1", "toggle on", "click Back", "click Play", "wait 0.1" };

    static JogoTests()
    {
        // This runs once per test process. The process id keeps separate test processes from
        // sharing a file. The delete makes the first launch find no saved records, volumes or
        // control choice.
        var arquivo = Path.Combine(Path.GetTempPath(), $"jogo-tests-{Environment.ProcessId}.prefs");
        File.Delete(arquivo);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", arquivo);
    }

    /// <summary>
    /// Jogar replaces this writer, and Seguir cuts from its length at entry. So each call returns
    /// only what its own lines printed, including print and PlayOneShot, which both write to
    /// Console.
    /// </summary>
    static StringWriter saida = new();

    // A launch of scene 0, then the player's input; returns what the game printed.
    static string Jogar(params string[] linhas)
    {
        saida = new StringWriter();
        Console.SetOut(saida);
        Host.Start();
        return Seguir(linhas);
    }

    // More input in the running game; returns what the game printed for it.
    static string Seguir(params string[] linhas)
    {
        var antes = saida.ToString().Length;
        foreach (var linha in linhas) Host.Run(linha);
        return saida.ToString()[antes..];
    }

    /// <summary>
    /// For example, Partida(Toque, "hit Obstacle") runs the six Toque lines and then the hit.
    /// </summary>
    static string Partida(string[] modo, params string[] linhas) => Jogar(modo.Concat(linhas).ToArray());

    /// <summary>
    /// The finger goes down, moves and lifts at pixel positions, then two frames of 0.02 s pass.
    /// Deslizar(1, 600, 300, 1000, 300) is a 400-pixel swipe to the right by finger 1.
    /// </summary>
    static string[] Deslizar(int dedo, int x0, int y0, int x1, int y1) =>
        new[] { $"touch {dedo} {x0} {y0}", $"move {dedo} {x1} {y1}", $"release {dedo} {x1} {y1}", "wait 0.04" };

    /// <summary>
    /// Find only sees active objects, so Texto throws NullReferenceException for a hidden label,
    /// and Ativo gives false for it.
    /// </summary>
    static string Texto(string nome) => GameObject.Find(nome).GetComponent<TextMeshProUGUI>().text;
    static bool Ativo(string nome) => GameObject.Find(nome) != null;
    static GameObject Jogador => GameObject.Find("Player");
    /// <summary>
    /// A key that was never set reads as 0 through GetInt.
    /// </summary>
    static int[] Recordes() => new[] { "Recorde", "Recorde2", "Recorde3", "Recorde4", "Recorde5" }.Select(PlayerPrefs.GetInt).ToArray();

    [Fact]
    public void Job1_MenuTocaAMusicaEGuardaUmDeCadaGerente()
    {
        // Options and back reload the menu. Objects kept across Load stay, so a manager that the
        // menu makes again would show up twice and fail Assert.Single.
        Jogar("click Options", "wait 0.1", "back", "wait 0.1");
        foreach (var nome in new[] { "Music", "SFX", "ControlManager" }) Assert.Single(Engine.Objects, g => g.name == nome);
        Assert.True(RuntimeManager.instances.Single(e => e.path == "event:/Music").started);
    }

    [Fact]
    public void Job2_BotoesTrocamACenaEVoltarSaiDoMenu()
    {
        Assert.Contains("sound event:/Buttons", Jogar("click Options"));
        Assert.Equal("Options", SceneManager.GetActiveScene().name);
        Assert.True(Host.Run("back"));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // A back in the menu gives false from Host.Run, which the tests take as leaving the game.
        Assert.False(Host.Run("back"));
    }

    [Theory]
    [InlineData("SliderMusic", "VolumeM", "bus:/MainMusic")]
    [InlineData("SliderSFX", "VolumeSFX", "bus:/SFXs")]
    public void Job3e4_SliderGuardaEAjustaOVolume(string slider, string chave, string bus)
    {
        Jogar("click Options", "wait 0.3", $"slider {slider} -20", "wait 0.1");
        // -20 on the slider is expected to give a bus volume of 0.1, which is 10 to the power
        // -20/20; the 4 is the number of decimal places compared.
        Assert.Equal(-20f, PlayerPrefs.GetFloat(chave));
        Assert.Equal(0.1f, RuntimeManager.GetBus(bus).volume, 4);
    }

    [Fact]
    public void Job3_MusicaMarcaFimDeJogoReplayEASaidaDoJogo()
    {
        Partida(Toque, "hit Obstacle", "wait 0.1");
        // RuntimeManager.instances is static and never cleared. So Single means that the whole
        // process, over every test run before this one, made just one event instance.
        var musica = RuntimeManager.instances.Single();
        Assert.Equal(1f, musica.parameters["GameOver"]);
        Seguir("click Replay");
        Assert.Equal(0f, musica.parameters["GameOver"]);
        Assert.Equal(1f, musica.parameters["Game"]);
        // The cue count is saved first, because earlier runs already raised it; only the one added
        // by going back is checked.
        var cues = musica.cues;
        Seguir("back", "wait 0.1");
        Assert.Equal(cues + 1, musica.cues);
    }

    [Fact]
    public void VolumeAteMenos65Silencia()
    {
        // -65 is the edge case: -65 must mute both buses, and -64 must unmute the music.
        Jogar("click Options", "wait 0.3", "slider SliderMusic -65", "slider SliderSFX -65", "wait 0.1");
        Assert.True(RuntimeManager.GetBus("bus:/MainMusic").mute);
        Assert.True(RuntimeManager.GetBus("bus:/SFXs").mute);
        Host.Run("slider SliderMusic -64");
        Assert.False(RuntimeManager.GetBus("bus:/MainMusic").mute);
    }

    [Fact]
    public void Job5_AEscolhaDecideOControle()
    {
        Partida(Inclinar);
        Assert.True(Jogador.GetComponent<AccelController>().enabled);
        Assert.False(Jogador.GetComponent<TouchController>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Ligado"));
        Partida(Toque);
        Assert.False(Jogador.GetComponent<AccelController>().enabled);
        Assert.True(Jogador.GetComponent<TouchController>().enabled);
    }

    [Fact]
    public void Job5_AEscolhaEOVolumeFicamParaOProximoLancamento()
    {
        var arquivo = Path.GetTempFileName();
        // A separate dotnet process is needed because PlayerPrefs caches its values in memory.
        // Only a fresh launch shows what was written to the file.
        string Lancar(string entrada)
        {
            var inicio = new ProcessStartInfo("dotnet", typeof(Host).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
            inicio.Environment["PLAYERPREFS_FILE"] = arquivo;
            using var jogo = Process.Start(inicio);
            jogo.StandardInput.Write(entrada);
            jogo.StandardInput.Close();
            return jogo.StandardOutput.ReadToEnd();
        }
        // The second back leaves from the menu. Application.Quit then calls PlayerPrefs.Save,
        // which writes the file the next launch reads.
        Assert.Contains("the game quits", Lancar("click Options\nwait 0.3\nslider SliderMusic -20\ntoggle on\nwait 0.1\nback\nwait 0.1\nback\nshow\n"));
        var saida = Lancar("click Play\nwait 0.1\nshow\n");
        File.Delete(arquivo);
        Assert.Contains("  Pause\n", saida);
        Assert.Contains("bus:/MainMusic volume=0.1\n", saida);
    }

    [Fact]
    public void Job6_ToqueGuiaOJogadorESemDedoOTempoPara()
    {
        // y 700 is 160 pixels above the screen centre at 540, which is about 1.48 units above the
        // camera centre (160 × 5 / 540). So the player is expected to rise past 0.3 within a
        // second.
        Partida(Toque, "touch 0 960 700", "wait 1");
        Assert.True(Jogador.transform.position.y > 0.3f);
        Assert.False(Ativo("NoTouchWarning"));
        Seguir("release 0 960 700", "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Ativo("NoTouchWarning"));
        // Finger 0 is held at the centre so time keeps running while finger 1 swipes 200 pixels
        // down. Finger 0 is lifted at the end.
        var saida = Seguir(new[] { "touch 0 960 540", "wait 0.1" }.Concat(Deslizar(1, 600, 300, 600, 100)).Append("release 0 960 540").ToArray());
        Assert.Contains("Baixo", saida);
        Assert.True(GameObject.Find("PlayerBody").GetComponent<Animator>().bools["Down"]);
    }

    [Fact]
    public void Job8_ManobrasValem50_25_10EOsPontosSeguem()
    {
        // Repeated right swipes 1.1 s apart are expected to score 50, then 25, then 10, giving 50,
        // 75 and 85. An upward swipe then adds 50 to reach 135, and a diagonal swipe of 60 by 60
        // pixels adds 50 to reach 185.
        Partida(Toque, Deslizar(1, 600, 300, 1000, 300).Prepend("touch 0 960 540").ToArray());
        Assert.Equal("Pontos: 50", Texto("Score"));
        foreach (var pontos in new[] { "Pontos: 75", "Pontos: 85" })
        {
            Seguir(Deslizar(1, 600, 300, 1000, 300).Prepend("wait 1.1").ToArray());
            Assert.Equal(pontos, Texto("Score"));
        }
        // Lifting finger 0 here stops time, so the next step puts it down again before swiping.
        Seguir(Deslizar(1, 600, 300, 600, 500).Prepend("wait 1.1").Append("release 0 960 540").ToArray());
        Assert.Equal("Pontos: 135", Texto("Score"));
        Seguir(Deslizar(1, 600, 300, 660, 360).Prepend("wait 1.1").Prepend("touch 0 960 540").ToArray());
        Assert.Equal("Pontos: 185", Texto("Score"));
    }

    [Fact]
    public void Job7_InclinarGuiaDeslizarPontuaEPausar()
    {
        Partida(Inclinar, "tilt 1", "wait 1");
        Assert.InRange(Jogador.GetComponent<Rigidbody2D>().velocity.y, 2.4f, 2.6f);
        Assert.Contains("Direita", Seguir(Deslizar(0, 600, 540, 800, 560).Prepend("tilt 0").ToArray()));
        Assert.Equal("Pontos: 50", Texto("Score"));
        Seguir("click Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Ativo("Resume") && !Ativo("Pause"));
        Seguir("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Ativo("Pause") && !Ativo("Resume"));
    }

    [Fact]
    public void InclinarDeslizeCurtoOuTortoNaoPontua()
    {
        // Neither swipe scores. The first is only 30 pixels long, and the second goes 200 pixels
        // across but 110 up.
        Partida(Inclinar, Deslizar(0, 600, 540, 630, 560).Concat(Deslizar(0, 600, 540, 800, 650)).ToArray());
        Assert.Equal("Pontos: 0", Texto("Score"));
    }

    [Fact]
    public void Job9_TimerContaDe120()
    {
        Partida(Inclinar, "wait 1");
        // The run has lasted 1.1 s by now, counting the 0.1 s in Inclinar, so the label counting
        // down from 120 shows 119.
        Assert.Equal("Tempo: 119", Texto("Timer"));
    }

    [Fact]
    public void Job10_PeixesDepoisDe20sCadaUmComSeuSom()
    {
        Partida(Inclinar, "wait 19.8");
        Assert.DoesNotContain(Engine.Objects, g => g.name.EndsWith("(Clone)"));
        var som = Seguir("wait 0.5").Trim();
        var peixe = Engine.Objects.Single(g => g.name.EndsWith("(Clone)"));
        // The expected sound number is the fish's place in the list plus one, so FishLow(Clone)
        // must print "sound event:/Fish 1".
        Assert.Equal($"sound event:/Fish {Array.IndexOf(new[] { "FishLow(Clone)", "FishMid(Clone)", "FishHigh(Clone)" }, peixe.name) + 1}", som);
    }

    [Fact]
    public void Job11_ObstaculoTerminaACorrida()
    {
        // The exact text checks the order: the collision line comes before the game-over sound.
        Assert.Contains("COLIDIU\nsound event:/GO\n", Partida(Toque, "hit Obstacle", "wait 0.1"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Ativo("HighScore") && Ativo("MainMenu") && Ativo("Replay"));
        Assert.False(Ativo("Timer") || Ativo("Score"));
    }

    [Fact]
    public void Job12_PeixeTerminaACorridaESomeForaDaVista()
    {
        Partida(Inclinar, "wait 20.4");
        var peixe = Engine.Objects.Single(g => g.name.EndsWith("(Clone)")).name;
        Assert.Contains("sound event:/FishGO", Seguir($"hit {peixe}", "wait 0.1"));
        Assert.True(Ativo("HighScore"));
        Seguir($"offscreen {peixe}");
        Assert.False(Ativo(peixe));
    }

    [Fact]
    public void Job13_TempoEsgotadoTerminaEContinuaTerminado()
    {
        Partida(Inclinar, "wait 120");
        Assert.StartsWith("Pontos: 100\n", Texto("HighScore"));
        // The swipe comes 1 s after time runs out, and it must neither print a direction nor start
        // time again.
        Assert.DoesNotContain("Direita", Seguir(Deslizar(0, 600, 540, 800, 560).Prepend("wait 1").ToArray()));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Job14_RecordeEntraNoSeuLugarESoOMaiorENovo()
    {
        // The run scores 50 with one right swipe, then ends on an obstacle. Against 100, 60, 40,
        // 20, 10, the 50 goes third and 10 drops out. Against 40, 30, 20, 10, 5, it goes first, 5
        // drops out and NOVO RECORDE is shown.
        var corrida = Deslizar(1, 600, 300, 1000, 300).Prepend("touch 0 960 540").Concat(new[] { "release 0 960 540", "hit Obstacle", "wait 0.1" }).ToArray();
        void Guardar(params int[] recordes)
        {
            foreach (var (chave, valor) in new[] { "Recorde", "Recorde2", "Recorde3", "Recorde4", "Recorde5" }.Zip(recordes)) PlayerPrefs.SetInt(chave, valor);
        }
        Guardar(100, 60, 40, 20, 10);
        Partida(Toque, corrida);
        Assert.Equal(new[] { 100, 60, 50, 40, 20 }, Recordes());
        Assert.Equal("Pontos: 50\n\n1° - 100\n2° - 60\n3° - 50\n4° - 40\n5° - 20", Texto("HighScore"));
        Guardar(40, 30, 20, 10, 5);
        Partida(Toque, corrida);
        Assert.Equal(new[] { 50, 40, 30, 20, 10 }, Recordes());
        Assert.StartsWith("Pontos: 50\nNOVO RECORDE!", Texto("HighScore"));
    }

    [Fact]
    public void DepoisDoFimDeJogoOSliderAindaMexe()
    {
        // After game over, Time.timeScale is 0 while the menu and Options are visited, and the SFX
        // slider must still save its value.
        Partida(Toque, "hit Obstacle", "wait 0.1", "click MainMenu", "click Options", "wait 0.3", "slider SliderSFX -30", "wait 0.1");
        Assert.Equal(-30f, PlayerPrefs.GetFloat("VolumeSFX"));
    }
}
