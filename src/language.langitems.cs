/*
 * Holds the program's translated texts as static data on the partial language class, with nothing
 * computed here. The langitems array maps an integer in _i to one string per language field: fr,
 * en, cn, sp, cr, cl, pt, ru, it and jp. Values 1 to 293 hold single interface messages. Values
 * from 10000 hold multi-line block-definition texts instead. The oldlang and newlang codes and the
 * byebyes string pairs are separate static fields stored beside the table.
 */
using UnityEngine;
using System.Collections.Concurrent;

public partial class language : MonoBehaviour
{
	/// <summary>
	/// Starts as "fr", the same as newlang. Until one of the two is assigned, they compare equal.
	/// Being static, it is a single value shared by every language instance.
	/// </summary>
	public static string oldlang = "fr";
	/// <summary>
	/// Also starts as "fr". Because both fields begin equal, nothing about the initial state marks
	/// a language change. Keep the two initial values in step if the starting code is changed.
	/// </summary>
	public static string newlang = "fr";

	/// <summary>
	/// Built once as a static array, in the order written. _i values run 1 to 293 without gaps,
	/// then jump to 10000 through 10015, so _i is not the array index. Look entries up by _i, not
	/// by position. Not every entry sets all ten fields: for example, _i=8 sets no cr or cl, and
	/// many later entries hold "" for several languages. Do not assume every language field carries
	/// text. In entries 10000 and above, lines are joined with "\r\n" and fields within a line are
	/// split by '#'. Field counts and order must be kept when editing any translation.
	/// </summary>
	public static langitem[] langitems = new langitem[] {
		new langitem { _i=1, fr="Cliquez ou touchez l'écran", en="Click or touch the screen", cn="请点击或触摸屏幕", sp="Haz clic o toca la pantalla", cr="Klikni ili dodirni zaslon", cl="Fes clic o toca la pantalla", pt="Clicar ou tocar no ecrã", ru="Кликнуть или коснуться экрана", it="Clicca o tocca lo schermo", jp="画面をクリックまたはタッチ" },
		new langitem { _i=2, 
			fr="Connexion", 
			en="Log in", 
			cn="登录", 
			sp="Iniciar sesión", 
			cr="Prijava", 
			cl="Iniciar sessió", 
			pt="Log in", 
			ru="Войти", 
			it="Log in", 
			jp="ログイン" },
		new langitem { _i=3, 
			fr="Créer un compte",
			en="Sign in", 
			cn="创建账户", 
			sp="Registrate", 
			cr="Registracija", 
			cl="Registra't", pt="Sign in", 
			ru="Авторизоваться", 
			it="Sign in", 
			jp="サインイン" },
		new langitem { _i=4, 
			fr="ou saisissez un code de connexion...", 
			en="or Enter a connection code...", 
			cn="或者输入一个连接代码", 
			sp="o ingresa un código de conexión ...", 
			cr="ili unesi kod za povezivanje...", 
			cl="o ingressa un codi de connexió ...", 
			pt="ou Introduzir um código de conexão...", 
			ru="или Ввести код для установки соединения", 
			it="o inserisci un codice di connessione...", 
			jp="または接続コードを入力..." },
		new langitem { _i=5, 
			fr="Saisissez votre mot de passe...", 
			en="Enter your password...", 
			cn="输入您的密码", 
			sp="Introduce tu contraseña", 
			cr="Unesite lozinku...",  
			cl="Introdueix la teva contrasenya", 
			pt="Inserir a sua password...",
			ru="Ввести пароль...",
			it="Inserisci la password...",
			jp="パスワードを入力..."},
		new langitem { _i=6, fr="Saisissez votre identifiant...", 
			en="Enter your id...", 
			cn="输入您的账户名称", 
			sp="Introduce tu ID", 
			cr="Unesite vaš ID...", 
			cl="Introdueix el teu ID", 
			pt="Inserir o seu ID...",
			ru="Ввести идентификационный номер...",
			it="Inserisci il tuo id...",
			jp="ID を入力..."},
		new langitem { _i=7, 
			fr="Qualité d'affichage", 
			en="Rendering quality", 
			cn="渲染质量", 
			sp="Calidad de renderizado", 
			cr="Kvaliteta renderiranja",
			cl="Qualitat de renderitzat", 
			pt="Qualidade da renderização", 
			ru="Качество рендеринга",
		    it="Qualità del rendering",
			jp="レンダリング品質" },
		new langitem { _i=8, 
			fr="La connexion a échoué, vérifiez svp vos informations de connexion.", 
			en="Login has failed, please verify your login informations.", 
			cn="登录失败，请检查您的登录信息", 
			sp="El inicio de sesión ha fallado, verifica la información de inicio de sesión", 
			pt="Login falhou, por favor verificar os seus dados de login.", 
			ru="Вход не выполнен, проверьте данные для входа.",
			it="Login fallito, verica le informazioni di login.",
			jp="ログインに失敗、ログイン情報を確認してください。" },
		new langitem { _i=9, 
			fr="Annuler", 
			en="Cancel", 
			cn="取消", 
			sp="Cancelar",
			cr="Otkaži",
			cl="Cancel·la",
			pt="Cancelar", 
			ru="Отменить",
			it="Annulla",
			jp="キャンセル" },
		new langitem { _i=10, 
			fr="Connexion en cours...", 
			en="Connecting...", 
			cn="连接中……", 
			sp="Conexión en curso",
			cr="Povezivanje...",
			cl="Connexió en curs", 
			pt="A conetar...", 
			ru="Соединение устанавливается...",
			it="Connessione...",
			jp="接続..." },
		new langitem { _i=11, 
			fr="Démarrage en cours...", 
			en="Starting...", 
			cn="启动中……", 
			sp="Iniciando",
			cr="Pokretanje...", 
			cl="Iniciant", 
			pt="A iniciar...",
			ru="Запуск...",
			it="Avvio...",
			jp="スタート..." },
		new langitem { _i=12, 
			fr="La connexion a échoué, il y a trop d'utilisateurs connectés par rapport à ce qu'autorise la licence.", 
			en="Login has failed, too much users connected for this license", 
			cn="登录失败，使用该账号的用户过多", 
			sp="El inicio de sesión ha fallado, hay demasiados usuarios conectados para esta licencia", 
			cr="Prijava nije uspjela, previše je korisnika povezano na ovu licencu",
			cl="L'inici de la sessió ha fallat, hi ha massa usuaris connectats per aquesta llicència", 
			pt="O login falhou, demasiados utilizadores conetados para esta licença", 
			ru="Вход не выполнен — превышено количество пользователей по указанной лицензии",
			it="Login fallito, troppi utenti connessi con questa licenza",
			jp="ログインに失敗" },
		new langitem { _i=13, 
			fr="Pour le plaisir, l'apprentissage et bien plus encore ...", 
			en="For fun, learning and much more...", 
			cn="寓教于乐，其乐无穷……", 
			sp="Para jugar, aprender y mucho más…",
			cr="Za zabavu, učenje i još mnogo toga...",
			cl="Per jugar, aprendre i molt més ...",
			pt="Para diversão, aprendizagem e muito mais ...", 
			ru="Для игр, учебы и многого другого...",
			it="Per divertirsi, apprendere e molto altro...",
			jp="楽しく、学び、そしてもっと..." },
		new langitem { _i=14,
		fr="Masse en kg (0=objet fixe)",
		en="Mass in kg (0=fixed object)",
		cn="质量（kg）（0 = 固定对象）",
		sp="Masa en kg (0 = objeto fijo)",
		cr="Težina u kg (0=stalni objekt)",
		cl="Massa en kg (0 = objecte fix)",
		pt="Massa em kg (0=objeto fixo)", 
		ru="Масса в кг (0 = фиксированный объект)",
		it="Massa in kg (0=oggetto fisso)",
		jp="重さ kg (0 = 既定値)"},
		
		new langitem { _i=15,
		fr="Coefficient de friction statique",
		en="Static friction coefficient",
		cn="静摩擦系数",
		sp="Coeficiente de fricción estática",
		cr="Koeficijent statičkog trenja", 
		cl="Coeficient de fricció estàtica",
		pt="Coeficiente de fricção estática", 
		ru="Коэффициент трения покоя ",
		it="Coefficiente di attrito statico",
		jp="静的摩擦係数"},
		
		new langitem { _i=16,
		fr="Coefficient de friction dynamique",
		en="Dynamic friction coefficient",
		cn="动摩擦系数",
		sp="Coeficiente de fricción dinámica",
		cr="Koeficijent dinamičkog trenja", 
		cl="Coeficient de fricció dinàmica",
		pt="Coeficiente de fricção dinâmica", 
		ru="Динамический коэффициент трения",
		it="Coefficiente di attrito dinamico",
		jp="動的摩擦係数" },
		
		new langitem { _i=17,
		fr="Coefficient de restitution",
		en="Bouncing coefficient",
		cn="弹性系数",
		sp="Coeficiente de restitución",
		cr="Odbijajući koeficijent", 
		cl="Coeficient de restitució",
		pt=" Coeficiente de ressalto", 
		ru="Коэффициент восстановления при отскоке",
		it="Coefficiente di rimbalzo",
		jp="反発係数" },
		
		new langitem { _i=18, 
			fr="La connexion a échouée, la licence est périmée.", 
			en="Login has failed, the license is out of date.", 
			cn="登陆失败，许可证已过期",
			sp="El inicio de sesión ha fallado, la licencia ha caducado", 
			cr="Prijava nije uspjela, licenca je istekla.",
			cl="L'inici de la sessió ha fallat, la llicència ha caducat",
			pt="O login falhou, a licença está expirada.", 
			ru="Вход не выполнен — лицензия устарела.",
			it="Login fallito, la licenza è scaduta.",
			jp="ログインに失敗、ライセンス期限切れ" },
		new langitem { _i=19, 
			fr="Entrez le nom de la variable ...", 
			en="Enter the variable name...", 
			cn="请输入变量名称",
			sp="Ingresa el nombre de la variable...",
			cr="Unesi naziv varijable...",
			cl="Ingressa el nom de la variable ...",
			pt="Introduzir o nome da variável...", 
			ru="Ввести название переменной...",
			it="Inserisci il nome della variabile...",
			jp="変数名を入力..."},
		new langitem { _i=20, 
			fr="Ajouter une variable",
			en="Add a variable",
			cn="添加一个变量",
			sp="Añadir variable",
			cr="Dodaj varijablu",
			cl="Afegir variable",
			pt="Adicionar uma variável",
			ru="Добавить переменную",
			it="Aggiungi una variabile",
			jp="変数を追加" },
		new langitem { _i=21, 
			fr="Modifier une variable",
			en="Modify a variable",
			cn="修改一个变量",
			sp="Modificar variable",
			cr="Izmjeni varijablu",
			cl="Modificar variable",
			pt="Modificar uma variável",
			ru="Изменить переменную",
			it="Modifica una variabile",
			jp="変数の変更"},
		new langitem { _i=22, 
			fr="Chargement en cours...", 
			en="Loading...", 
			cn="载入中……", 
			sp="Cargando",
			cr="Učitavanje...",
			cl="Carregant", 
			pt="A carregar...",
			ru="Загрузка...",
			it="Carica...",
			jp="読込..." },
		new langitem { _i=23, 
			fr="Supprime le ou les systèmes", 
			en="Delete device(s)", 
			cn="删除", 
			sp="Eliminar el o los sistemas", 
			cr="Izbriši uređaj(e)",
			cl="Eliminar el(s) sistema(es)", 
			pt="Eliminar dispositivo(s)", 
			ru="Удалить устройство(-а)",
			it="Elimina dispositivo/i",
			jp="デバイスの削除" },
		new langitem { _i=24, 
			fr="Supprimer",
			en="Delete",
			cn="删除",
			sp="Borrar",
			cr="Izbriši ",
			cl="Esborrar",
			pt="Eliminar",
			ru="Удалить",
			it="Elimina",
			jp="削除" },
		new langitem { _i=25, 
			fr="Valider",
			en="Validate",
			cn="验证",
			sp="Validar",
			cr="Potvrdi",
			cl="Validar",
			pt="Validar",
			ru="Валидировать",
			it="Convalida",
			jp="検証"},
		new langitem { _i=26, 
			fr="Code à communiquer à vos utilisateurs", 
			en="Code to communicate to your users", 
			cn="与您的用户通信的代码", 
			sp="Código para comunicarte con tus usuarios",
			cr="Kôd za komunikaciju sa korisnicima",
			cl="Codi per comunicar-te amb els teus usuaris",
			pt="Código para comunicar com os seus utilizadores", 
			ru="Код для взаимодействия с пользователями",
			it="Codice da comunicare ai tuoi utenti",
			jp="ユーザーに通知するコード" },
		new langitem { _i=27,
			fr="Mettre à jour", 
			en="Refresh", 
			cn="刷新", 
			sp="Actualizar",
			cr="Osvježi",
			cl="Actualitzar",
			pt="Refresh",
			ru="Обновить",
			it="Ricarica",
			jp="リフレッシュ" },
		new langitem { _i=28, 
			fr="Perdu", 
			en="Lost", 
			cn="丢失", 
			sp="Perdido",
			cr="Izgubio si",
			cl="Perdut",
			pt="Perdido",
			ru="Потеряно",
			it="Perso",
			jp="ロスト" },
		new langitem { _i=29, 
			fr="Chargement du système", 
			en="Loading device", 
			cn="加载设备", 
			sp="Cargando el sistema", 
			cr="Učitavanje uređaja",
			cl="Carregant el sistema",
			pt="A carregar dispositivo",
			ru="Загрузка устройства",
			it="Carica disposititvo",
			jp="デバイスの読込" },
		new langitem { _i=30,
			fr="Chargement de la liste des systèmes",
			en="Loading devices list",
			cn="加载设备列表中",
			sp="Cargando la lista de dispositivos",
			cr="Učitvanje popisa uređaja",
			cl="Carregant la llista de dispositius",
			pt="A carregar lista de dispositivos",
			ru="Список устройств к загрузке",
			it="Carica la lista dei dispositivi",
			jp="デバイスリストの読込" },
		new langitem { _i=31, 
			fr="Enregistrement du système", 
			en="Saving device", 
			cn="保存设备", 
			sp="Guardando sistema", 
			cr="Spremanje uređaja",
			cl="Desa sistema",
			pt="A salvar dispositivo",
			ru="Сохранение устройства",
			it="Salva il dispositivo", 
			jp="デバイスの保存" },
		new langitem { _i=32, 
			fr="Enregistrement du programme",
			en="Saving program",
			cn="节目录像",
			sp="Guardando el programa",
			cr="Spremanje programa",
			cl="Desa programa",
			pt="A salvar programa",
			ru="Сохранение программы",
			it="Salva il programma",
			jp="プログラムの保存" },
		new langitem { _i=33, 
			fr="Utilisez svp la version exécutable de talsaro pour faire ceci",
			en="Please use the exe talsaro version to do this", 
			cn="请使用EXE版本Talsaro执行此操作", 
			sp="Utiliza por favor la versión exe para realizar esta acción", 
			cr="Molimo vas koriste Mirandinu exe verziju da biste ovo napravili",
			cl="Utilitza si us plau la versió exe per executar aquesta acció",
			pt="Por favor utilizar a versão exe talsaro para isso", 
			ru="Для выполнения этого действия требуется установочная версия Talsaro",
			it="Utilizza la versione exe di talsaro per fare questo",
			jp="実行する為に、EXEミランダバージョンを使用してください。" },
		new langitem { _i=34, 
			fr="Votre quota de sauvegarde de scènes est dépassé.Vous devez effacer une scène sauvegardée ou disposer d'une licence supérieure pour étendre votre quota.",
			en="Your scene save quotahas been exceeded.You must delete a saved scene or have a higherlicense to extend your quota.", 
			cn="已超过场景保存限制。您必须删除已保存的场景或拥有更高的许可证才能扩展限制。", 
			sp="Se ha excedido el número de escenarios permitidos. Debes eliminar un escenario guardado o tener una licencia superior para guardar más escenarios.",
			cr="Vaš broj zahtjeva za spremanje vježbe je premašio limit. Morate izbrisati spremljenu vježbu ili imati napredniju licencu kako bi proširili broj spremljenih vježbi.", 
			cl="S'ha excedit el nombre d'escenaris permesos. Has de suprimir un escenari desat o tenir una llicència superior per desar més escenaris.", 
			pt="A sua quota de cenas foi excedida. Deverá apagar uma cena gravada ou possuir uma licença superior para aumentar a sua quota.",
			ru="Допустимое количество сохраненных сцен исчерпано. Требуется удалить сохраненную сцену или получить лицензию более высоко уровня и увеличить допустимое количество сцен.", 
			it="Il limite di scenari disponibili è stato raggiunto. Devi eliminare una scena salvata o ottenere una licenza superiore per aumentare il limite.", 
			jp="シーン保存制限を超えました。保存したシーンを削除するか、より高いライセンスにする必要があります。"},
		new langitem { _i=35, fr="En savoir plus sur les versions", 
			en="I need more informations on versions", 
			cn="我需要更多关于版本的信息", 
			sp="Obtén más información sobre las versiones.",
			cr="Moram imati više informacija o verzijama", 
			cl="Més informació sobre les versions.", 
			pt="Preciso de mais informação sobre versões",
			ru="Мне нужно больше информации о версиях", 
			it="Ho bisogno di maggiori informazioni sulle versioni", 
			jp="バージョンに関する詳細情報が必要です。"},
		new langitem { _i=36, 
			fr="Vous devez disposer d'une licence Standard ou Premium pour accéder à ce système",
			en="You must have a Standard or Premium license to use this device",
			cn="您必须拥有标准版或高级版许可才能使用此设备", 
			sp="Debes tener una licencia estándar o premium para usar este dispositivo",
			cr="Morate imati Standardnu ili Premium licencu kako bi koristili ovaj uređaj", 
			cl="Has de tenir una llicència estàndard o premium per usar aquest dispositiu", 
			pt="Deverá possuir uma licença Standard ou Premium para poder usar este dispositivo ", 
			ru="Для этого устройства требуется лицензия Стандарт или Премиум ", 
			it="Devi avere una licenza Standard o Premium per usare questo dispositivo", 
			jp="このデバイスを使用するには、標準またはプレミアムライセンスが必要です。"},
		new langitem { _i=37,
			fr="Chargement de la scène", 
			en="Loading scene", 
			cn="加载场景", 
			sp="Cargando escenario",
			cr="Učitava se vježba", 
			cl="Carregant escenari", 
			pt="A carregar cena", 
			ru="Загрузка сцены", 
			it="Carica scenario",
			jp="シーンの読込..."},
		new langitem { _i=38,
			fr="Chargement du programme", 
			en="Loading program", 
			cn="加载程序", 
			sp="Cargando programa", 
			cr="Učitava se program", 
			cl="Carregant programa", 
			pt="A carregar programa", 
			ru="Загрузка программы", 
			it="Carica programma", 
			jp="プログラムの読込..."},
		new langitem { _i=39,
			fr="Enregistrement de la scène", 
			en="Saving scene", 
			cn="保存场景", 
			sp="Guardando escenario",
			cr="Vježba se sprema", 
			cl="Desant escenari", 
			pt=" A salvar cena", 
			ru="Сохранение сцены", 
			it="Salva lo scenario",
			jp="シーンを保存"},
		new langitem { _i=40, 
		    fr="Vous devez disposer d'une licence Premium pour accéder à l'éditeur de systèmes",
		    en="You must have a Premium license to open the device editor",
		    cn="您必须拥有高级版许可才能打开设备编辑器", 
		    sp="Debes tener una licencia Premium para acceder al editor de dispositivos",
		    cr="Morate imati Premium licencu kako bi mogli uređivati",
		    cl="Has de tenir una llicència Premium per accedir a l'editor de dispositius", 
		    pt="Deverá possuir uma licença Premium para abrir o editor de dispositivo", 
		    ru="Чтобы открыть редактор устройства, требуется лицензия Премиум", 
		    it="Devi avere una licenza Premium per aprire l'editor dei dispositivi",
		    jp="デバイスエディタを開くにはプレミアムライセンスが必要です。"},
		new langitem { _i=41, 
			fr="Nom", 
			en="Name", 
			cn="名称", 
			sp="Nombre", 
			cr="Ime", 
			cl="Nom", 
			pt="Nome", 
			ru="Имя", 
			it="Nome", 
			jp="名前" },
		new langitem { _i=42, 
			fr="Mot de passe", 
			en="Password", 
			cn="密码", 
			sp="Contraseña", 
			cr="Lozinka", 
			cl="Contrasenya", 
			pt="Password ", 
			ru="Пароль", 
			it="Password", 
			jp="パスワード" },
		new langitem { _i=43, 
			fr="Défi", 
			en="Challenge",
			cn="挑战",
			sp="Desafío", 
			cr="Vježba",
			cl="Desafiament",
			pt="Desafio", 
			ru="Задача", 
			it="Sfida", 
			jp="挑戦" },
		new langitem { _i=44, 
			fr="Dernier essai", 
			en="Last try", 
			cn="上一次尝试", 
			sp="Último intento",
			cr="Zadnji pokušaj",
			cl="Últim intent", 
			pt="Última tentativa", 
			ru="Последняя попытка", 
			it="Ultimo tentativo",
			jp="最後の試み"},
		new langitem { _i=45, 
			fr="Nombre d'essais", 
			en="Number of tries", 
			cn="尝试次数", 
			sp="Número de intentos", 
			cr="Broj pokušaja",
			cl="Nombre d'intents",
			pt="Número de tentativas",
			ru="Количество попыток",
			it="Numero di tentativi",
			jp="試行回数"},
		new langitem { _i=46, 
			fr="Niveau atteint", 
			en="Level reached", 
			cn="任务达成",
			sp="Nivel alcanzado", 
			cr="Ostvareni zadaci", 
			cl="Nivell assolit", 
			pt="Nível alcançado",
			ru="Достигнутый уровень",
			it="Livello raggiunto",
			jp="レベルに達しました。"},
		new langitem { _i=47, 
			fr="La zone Nom ne peut pas être vide", 
			en="The Name area cannot be void", 
			cn="名称区域不能为空", 
			sp="Debes introducir un nombre",
			cr="Unos imena je obavezan",
			cl="Has d'introduir un nom", 
			pt="A área de Nome não pode estar vazia ", 
			ru="Графа Имя не должна быть пустой", 
			it="Il campo Nome non può essere vuoto",
			jp="名前領域を無効にすることはできません。"},
		new langitem { _i=48, 
			fr="Ce nom existe déjà", 
			en="This name is already used", 
			cn="该名称已被使用", 
			sp="Este nombre ya existe", 
			cr="Ime već postoji", 
			cl="Aquest nom ja existeix",
			pt="Este nome já está a ser usado", 
			ru="Это имя уже используется",
			it="Questo nome è già utilizzato",
			jp="この名前は既に使用されています。"},
		new langitem { _i=49, 
			fr="La zone Mot de passe ne peut pas être vide", 
			en="The password area cannot be void", 
			cn="密码区域不能为空",
			sp="Debes introducir una contraseña", 
			cr="Unos lozinke je obavezan", 
			cl="Has d'introduir una contrasenya", 
			pt="A área de password não pode estar vazia",
			ru="Графа Пароль не должна быть пустой",
			it="Il campo Password non può essere vuoto",
			jp="パスワード領域を無効にすることはできません。"},
		new langitem { _i=50,
			fr="Opération réalisée avec succès",
			en="Done", 
			cn="已完成", 
			sp="Operación realizada con éxito",
			cr="Gotovo",
			cl="Operació realitzada amb èxit", 
			pt="Concluído", 
			ru="Выполнено", 
			it="Fatto",
			jp="完成です。" },
		new langitem { _i=51, 
			fr="Echec :", 
			en="Failed:", 
			cn="失败：", 
			sp="Error",
			cr="Nije uspjelo:", 
			cl="Error", 
			pt="Falhou:", 
			ru="Не выполнено:", 
			it="Fallito:",
			jp="失敗しました。"},
		new langitem { _i=52, 
			fr="Chargement d'une vignette (png 100x100)", 
			en="Load a vignette (png 100x100)", 
			cn="加载插图 (png 100x100)",
			sp="Cargando una miniatura (png 100x100)",
			cr="Učitaj naljepnicu (png 100x100)",
			cl="Carregant una miniatura (png 100x100)",
			pt="Carregar uma vignette", 
			ru="Загрузить сцену (100 х 100, формат .png)", 
			it="Carica una icona (png 100x100)",
			jp="ビネット(vignette)をロード(png 100x100)" },
		new langitem { _i=53, 
			fr="Sélectionner", 
			en="Select", 
			cn="选择", 
			sp="Seleccionar",
			cr="Označi",
			cl="Seleccionar",
			pt="Selecionar", 
			ru="Выбрать", 
			it="Seleziona",
			jp="選択"},
		new langitem { _i=54, 
			fr="Impossible de charger la vignette",
			en="Error while loading the vignette",
			cn="加载插图时出错", 
			sp="Error en la carga de la miniatura", 
			cr="Pogreška prilikom učitavanja naljepnice",
			cl="Error en la càrrega de la miniatura",
			pt="Erro ao carregar a vignette",
			ru="Ошибка при загрузке сцены", 
			it="Errore durante il caricamento dell'icona", 
			jp="ビネット(vignette)のロード中にエラーが発生しました。"},
		new langitem { _i=55, 
			fr="Un corps ne doit pas avoir d'objet parent",
			en="A body must not have a parent", 
			cn="主体不能有父级", 
			sp="Un cuerpo no debe tener un objeto padre", 
			cr="Tijelo ne može imati roditeljski dio", 
			cl="Un cos no ha de tenir un objecte pare", 
			pt="Um corpo não pode provir de um elemento principal", 
			ru="У корпуса не должно быть родительского элемента", 
			it="Un elemento principale non deve avere padre",
			jp="ボディは親を持つ必要はありません。" },
		new langitem { _i=56,
			fr="Chargement d'une géométrie",
			en="Load a geometry", 
			cn="导入一个几何图形", 
			sp="Carga de una geometría", 
			cr="Učitaj geometriju", 
			cl="Càrrega d'una geometria", 
			pt="Carregar uma geometria", 
			ru="Загрузить геометрию", 
			it="Carica una forma geometrica", 
			jp="図形の読込"},
		new langitem { _i=57, 
			fr="Impossible de charger la géométrie", 
			en="Error while loading the geometry", 
			cn="加载几何图形时出错", 
			sp="Error de carga de la geometría", 
			cr="Pogreška prilikom učitavanja geometrije", 
			cl="Error de càrrega de la geometria", 
			pt="Erro ao carregar a geometria", 
			ru="Ошибка при загрузке геометрии", 
			it="Errore durante il caricamento della forma geometrica", 
			jp="図形の読込中にエラーが発生しました。"},
		new langitem { _i=58, 
			fr="Impossible de traiter la géométrie", 
			en="Error while post - processing the geometry", 
			cn="处理几何图形时出错", 
			sp="Error al realizar el post-procesamiento de la geometria", 
			cr="Greška se dogodila prilikom učitavanja geometrije", 
			cl="Error al realitzar el post-processament de la geometria", 
			pt="Erro durante pós-processamento da geometria", 
			ru="Ошибка при отправке-обработке геометрии", 
			it="Errore durante l'elaborazione della forma geometrica", 
			jp="図形の処理中にエラーが発生しました。"},
		new langitem { _i=59,
			fr="Une géométrie doit avoir un objet parent", 
			en="A geometry must have a parent", 
			cn="几何体必须有父级", 
			sp="La geometría debe tener un objeto padre", 
			cr="Geometrija mora imati roditeljski dio", 
			cl="La geometria ha de tenir un objecte pare", 
			pt="A geometria deverá possuir um elemento principal", 
			ru="Геометрия должна иметь родительский элемент", 
			it="Una forma geometrica deve avere un padre",
			jp="図形には親が必要です。"},
		new langitem { _i=60, 
			fr="Une led doit avoir un objet parent",
			en="A led must have a parent", 
			cn="led灯必须有父级", 
			sp="Un LED debe tener un objeto padre", 
			cr="Led mora imati roditeljski dio", 
			cl="Un LED ha de tenir un objecte pare", 
			pt="Um led deve possuir um elemento principal", 
			ru="У светодиодной лампы должен быть родительский элемент", 
			it="Un led deve avere un padre",
			jp="リード(led)は親を持つ必要があります。" },
		new langitem { _i=61,
			fr="Un capteur doit avoir un objet parent",
			en="A sensor must have a parent", 
			cn="传感器必须有父级", 
			sp="Un sensor debe tener un objeto padre", 
			cr="Senzor mora imati roditeljski dio", 
			cl="Un sensor ha de tenir un objecte pare", 
			pt="Um sensor deve possuir um elemento principal", 
			ru="У датчика должен быть родительский элемент", 
			it="Un sensore deve avere un padre",
			jp="センサー(v)には親が必要です。" },
		new langitem { _i=62,
			fr="Cet objet doit avoir un objet parent", 
			en="This object must have a parent", 
			cn="这个对象必须有父级", 
			sp="Este objeto debe tener un objeto padre",
			cr="Ovaj objekt mora imati roditeljski dio",
			cl="Aquest objecte ha de tenir un objecte pare",
			pt="Este objeto deve possuir um elemento principal", 
			ru="У этого объекта должен быть родительский элемент", 
			it="Questo oggetto deve avere un padre",
			jp="このオブジェクトには親が必要です。"},
		new langitem { _i=63,
			fr="Une roue doit avoir un objet parent", 
			en="A wheel must have a parent", 
			cn="轮子必须有父级", 
			sp="Una rueda debe tener un objeto padre",
			cr="Kotač mora imati roditeljski dio",
			cl="Una roda ha de tenir un objecte pare", 
			pt="Uma roda deve possuir um elemento principal ", 
			ru="У колеса должен быть родительский элемент", 
			it="Una ruota deve avere un padre",
			jp="ホイールには親が必要です。"},
		new langitem { _i=64, 
			fr="Lance la simulation", 
			en="Run the simulation",
			cn="运行仿真",
			sp="Ejecutando la simulación",
			cr="Pokreni simulaciju",
			cl="Executant la simulació", 
			pt="Executar a simulação ", 
			ru="Запустить моделирование", 
			it="Esegui la simulazione",
			jp="シミュレーションを実行" },
		new langitem { _i=65,
			fr="Retourne au menu principal", 
			en="Go back to the main menu", 
			cn="返回主菜单", 
			sp="Volver al menú principal", 
			cr="Povratak na glavni izbornik", 
			cl="Tornar a menú principal", 
			pt="Voltar ao menu principal", 
			ru="Вернуться в главное меню", 
			it="Torna al menu principale",
			jp="メインメニューに戻る"},
		new langitem { _i=66, 
			fr="Propriétés, E/S", 
			en="Properties, I/Os", 
			cn="属性，输入/输出信号", 
			sp="Propiedades de E/S",
			cr="Postavke, ulazi/izlazi", 
			cl="Propietats d'E/S", 
			pt="Propriedades, I/Os ", 
			ru="Свойства, ввод/вывод", 
			it="Proprietà, I/O",
			jp="プロパティ、入出力"},
		new langitem { _i=67, 
			fr="Stoppe le programme",
			en="Stop the program",
			cn="停止程序",
			sp="Detener el programa", 
			cr="Zaustavi program",
			cl="Aturar el programa", 
			pt="Parar o programa ",
			ru="Остановить выполнение программы",
			it="Arresta il programma",
			jp="プログラムを停止"},
		new langitem { _i=68, 
			fr="Autorise la sélection de l'objet en mode player", 
			en="Allow the selection of the system in player mode",
			cn="运行模式下允许选择系统", 
			sp="Permite la selección del objeto en modo reproductor", 
			cr="Dozvolite rad sustava u igračkom načinu rada",
			cl="Permet la selecció de l'objecte en mode reproductor", 
			pt="Permitir a seleção do sistema no modo jogador", 
			ru="Разрешить выбор системы в режиме воспроизведения", 
			it="Consenti la selezione del sistema in modalità player", 
			jp="プレイヤーモードでシステムの選択を許可"},
		new langitem { _i=69, 
			fr="Lance le programme pour le ou les systèmes", 
			en="Run the program for the system(s)",
			cn="运行系统程序", 
			sp="Ejecutar el programa para el(los) dispositivo(s)", 
			cr="Pokreni program za sustav(e)",
			cl="Executar el programa per al(s) dispositiu(s)", 
			pt="Executar o programa para o(s) sistema(s)", 
			ru="Запустить программу для систем(ы)", 
			it="Esegui il programma per il sistema/i", 
			jp="システムのプログラムを実行"},
		new langitem { _i=70, 
			fr="Entrées sorties", 
			en="I/Os", 
			cn="输入/输出信号", 
			sp="Entradas/Salidas",
			cr="Ulazi/Izlazi",
			cl="Entrades / Sortides",
			pt="I/Os ", 
			ru="Ввод/вывод", 
			it="I/O", 
			jp="入出力"},
		new langitem { _i=71,
			fr="Propriétés du mode player",
			en="Player mode properties",
			cn="运行模式属性",
			sp="Propiedades del modo de jugador",
			cr="Postavke igračkog načina rada",
			cl="Propietats del mode jugador",
			pt="Propriedades do modo Player",
			ru="Характеристики режима воспроизведения",
			it="Impostazioni modalità Player",
			jp="プレイヤー モードのプロパティ" },
		new langitem { _i=72, 
			fr="Réinitialise la simulation", 
			en="Reset the simulation",
			cn="重置仿真",
			sp="Reiniciar la simulación", 
			cr="Ponovno učitaj simulaciju", 
			cl="Reiniciar la simulació", 
			pt="Fazer reset à simulação ",
			ru="Сбросить моделирование", 
			it="Reimposta la simulazione", 
			jp="シミュレーションをリセット"},
		new langitem { _i=73,
			fr="Défini le langage de programmation du système",
			en="Set the programing langage for the system", 
			cn="设置系统的编程语言",
			sp="Definir el lenguaje de programación del dispositivo",
			cr="Izaberite programski jezik",
			cl="Definir el llenguatge de programació del dispositiu",
			pt="Definir a linguagem de programação do sistema ", 
			ru="Установить язык программирования для системы", 
			it="Imposta il linguaggio di programmazione per il sistema", 
			jp="言語選択"},
		new langitem { _i=74, 
			fr="Quitte l'éditeur Scratch", 
			en="Quit Scratch editor", 
			cn="退出Scratch编辑器", 
			sp="Salir del editor de Scratch", 
			cr="Zatvorite Scratch okruženje", 
			cl="Sortir de l'editor de Scratch", 
			pt="Sair do editor Scratch ", 
			ru="Выйти из редактора Scratch", 
			it="Abbandona l'editor di Scratch",
			jp="スクラッチ エディタを終了"},
		new langitem { _i=75,
			fr="Programme avec Scratch",
			en="Program with Scratch",
			cn="使用Scratch编程",
			sp="Programar con Scratch",
			cr="Programiraj u Scratch-u",
			cl="Programar amb Scratch",
			pt="Programar em Scratch ", 
			ru="Программировать на Scratch", 
			it="Programma con Scratch", 
			jp="スクラッチ" },
		new langitem { _i=76, 
			fr="Autorise la programmation avec Python pour le système en mode player", 
			en="Allow the system to be programmed with Python in player mode", 
			cn="运行模式下允许对系统进行Python编程", 
			sp="Permitir que el dispositivo se programe con Phyton en modo reproductor", 
			cr="Omogućite da se sustav može programirati u Python-u ",
			cl="Permetre que el dispositiu es programi amb Phyton en mode reproductor",
			pt="Permitir a programação do sistema em Python no modo player", 
			ru="Разрешить программирование системы на Python в режиме воспроизведения",
			it="Permetti al sistema di essere programmato con Python in modalità Player",
			jp="プレイヤーモードでPythonを使用を許可" },
		new langitem { _i=77, 
			fr="Lance le programme",
			en="Run the program",
			cn="运行程序",
			sp="Ejecutar el programa",
			cr="Pokreni program",
			cl="Executar el programa", 
			pt="Executar o programa ", 
			ru="Запустить программу", 
			it="Esegui il programma",
			jp="プログラムを実行" },
		new langitem { _i=78, 
			fr="Zoom sur le ou les systèmes", 
			en="Fit to view system(s)", 
			cn="切换最佳视角",
			sp="Zoom en el(los) sistema(s)",
			cr="Prilagodi da bi vidio sustav(e)",
			cl="Zoom al(s) sistema(es)",
			pt="Dimensionar para ver sistema(s) ", 
			ru="Подогнать для просмотра систем(-ы)", 
			it="Adatta per visualizzare il sistema",
			jp="表示システムに合わせる"},
		new langitem { _i=79, 
			fr="Change de gizmo",
			en="Siwtch from gizmos", 
			cn="转换小控件",
			sp="Cambiar artilugio",
			cr="Prebaci se iz gizmosa",
			cl="Canviar artefacte", 
			pt="Trocar de gizmos", 
			ru="Выйти из Gizmos", 
			it="Cambia rotazione", 
			jp="Siwtch from gizmos"},
		new langitem { _i=80,
			fr="Stoppe la simulation", 
			en="Stop the simulation",
			cn="停止仿真",
			sp="Detener la simulación",
			cr="Zaustavi simulaciju",
			cl="Aturar la simulació",
			pt="Parar a simulação ", 
			ru="Остановить процесс моделирования",
			it="Arresta la simulazione",
			jp="シミュレーションを停止" },
		new langitem { _i=81,
			fr="Physique", 
			en="Physic", 
			cn="物理属性设置", 
			sp="Física",
			cr="Fizički", 
			cl="Física", 
			pt="Física", 
			ru="Физика",
			it="Fisica",
			jp="Physic"},
		new langitem { _i=82,
			fr="Transformations", 
			en="Transform", 
			cn="坐标及尺寸设置", 
			sp="Transformaciones", 
			cr="Preoblikovanje",
			cl="Transformacions",
			pt="Transformar",
			ru="Трасформация",
			it="Trasforma", 
			jp="変形する"},
		new langitem { _i=83, 
			fr="Positionne le système",
			en="Set the system position",
			cn="设置系统位置",
			sp="Establecer la posición del dispositivo",
			cr="Podesi položaj sustava",
			cl="Establir la posició del dispositiu", 
			pt="Definir a posição do sistema", 
			ru="Установить позицию системы",
			it="Imposta la posizione del sistema",
			jp="システム位置の設定"},
		new langitem { _i=84, 
			fr="Ouvre une scène depuis le cloud",
			en="Open a scene from the cloud",
			cn="从云端打开场景",
			sp="Abrir un escenario de la nube",
			cr="Otvori vježbu iz oblaka", 
			cl="Obrir un escenari del núvol", 
			pt="Abrir uma cena a partir da cloud",
			ru="Открыть сцену из облака", 
			it="Apri una scena dal cloud",
			jp="クラウドからシーンを開く"},
		new langitem { _i=85, 
			fr="Charge un programme depuis le cloud pour le ou les systèmes",
			en="Load a program from the cloud for the system(s)",
			cn="从云端为系统加载程序",
			sp="Cargar un programa desde la nube para el(los) dispositivo(s)",
			cr="Učitaj program iz oblaka za sustav(e)",
			cl="Carregar un programa des del núvol per al(s) dispositiu(s)",
			pt="Carregar um programa da cloud para o(s) sistema(s)", 
			ru="Загрузить программу из облака в систему(-ы)", 
			it="Carica un programma dal cloud per il sistema", 
			jp="クラウドからプログラムを読込"},
		new langitem { _i=86, 
			fr="Sauvegarde un programme dans le cloud",
			en="Save a program to the cloud",
			cn="保存程序到云端",
			sp="Guardar el programa en la nube",
			cr="Spremi program u oblak",
			cl="Desar el programa en el núvol",
			pt="Guardar um programa na cloud ", 
			ru="Сохранить программу в облако",
			it="Salva il programma in cloud",
			jp="クラウドにプログラムを保存" },
		new langitem { _i=87, 
			fr="Bascule en mode \"édition\"",
			en="Switch to editor mode",
			cn="切换至编辑模式",
			sp="Cambiar al modo editor",
			cr="Prebaci na uređivački način rada",
			cl="Canviar a mode editor",
			pt="Mudar para modo editor",
			ru="Переключить в режим редактирования", 
			it="Passa alla modalità Editor",
			jp="エディタに切替"},
		new langitem { _i=88, 
			fr="Bascule en mode \"player\"",
			en="Switch to player mode",
			cn="切换至运行模式",
			sp="Cambiar al modo jugador",
			cr="Prebaci na igrački način rada",
			cl="Canviar a mode jugador",
			pt="Mudar para modo player",
			ru="Переключить в режим воспроизведения",
			it="Passa alla modalità Player",
			jp="プレイヤーに切替"},
		new langitem { _i=89, 
			fr="Clone le ou les systèmes", 
			en="Duplicate system(s)",
			cn="复制系统",
			sp="Duplicar dispositivo(s)",
			cr="Udvostruči sustav(e)",
			cl="Duplicar dispositiu(s)",
			pt="Duplicar sistema(s) ", 
			ru="Задублировать систему(-ы)", 
			it="Duplica il sistema",
			jp="複製"},
		new langitem { _i=90, 
			fr="Identifiant", 
			en="ID", 
			cn="ID/名称", 
			sp="ID", 
			cr="ID",
			cl="ID", 
			pt="ID ", 
			ru="Идентификатор",
			it="ID",
			jp="ID" },
		new langitem { _i=91, 
			fr="Autorise l'attache de la caméra au système en mode player",
			en="Allow the camera to be attached to the system in player mode",
			cn="运行模式下允许摄像机连接到系统",
			sp="Permitir que la cámara se conecte al dispositivo en modo reproductor", 
			cr="Dopustite kameri da se priključi na sustav u igračkom načinu rada",
			cl="Permetre que la càmera es connecti al dispositiu en mode reproductor", 
			pt="Permitir que a câmara esteja conectada ao sistema no modo player",
			ru="Разрешить добавлять камеру к системе в режиме воспроизведения", 
			it="Consenti all camera di essere collegata al sistema in modalità Player", 
			jp="プレーヤーでカメラをシステムに接続を許可" },
		new langitem { _i=92, 
			fr="Sauvegarde la scène en cours dans le cloud",
			en="Save the current scene to the cloud",
			cn="将当前场景保存到云端",
			sp="Salvar el escenario actual en la nube", 
			cr="Spremi trenutnu vježbu u oblak",
			cl="Desar l'escenari actual en el núvol",
			pt="Guardar a cena atual na cloud ", 
			ru="Сохранить текущую сцену в облако", 
			it="Salva la scena corrente in cloud",
			jp="現在のシーンをクラウドに保存"},
		new langitem { _i=93, 
			fr="Programme avec Python", 
			en="Program with Python", 
			cn="使用Python编程", 
			sp="Programar con Phyton", 
			cr="Programiraj u Python-u", 
			cl="Programar amb Phyton", 
			pt="Programar com Python ",
			ru="Программирование на Python",
			it="Programma con Python",
			jp="Pythonを使用"},
		new langitem { _i=94, 
			fr="Crée une nouvelle scène : efface la scène en cours",
			en="Create a new scene : erase the current scene", 
			cn="创建新场景：删除当前场景",
			sp="Crear un escenario: borrar el escenario actual", 
			cr="Stvori novu vježbu : izbriši trenutnu vježbu",
			cl="Crear un escenari: esborrar l'escenari actual",
			pt="Criar uma nova cena : apagar a cena atual", 
			ru="Создать новую сцену: стереть текущую сцену",
			it="Crea una nuova scena: elimina la scena corrente",
			jp="シーンの新規作成:現在のシーンを消去"},
		new langitem { _i=95, 
			fr="Autorise la programmation avec Scratch pour le système en mode player",
			en="Allow the system to be programmed with Scratch in player mode",
			cn="运行模式下允许对系统进行Scratch编程",
			sp="Permitir la programación del dispositivo con Scratch en modo reproductor",
			cr="Dopustite da se sustav programira u Scratch-u u igračkom načinu rada",
			cl="Permetre la programació del dispositiu amb Scratch en mode reproductor", 
			pt="Permitir a programação do sistema com Scratch no modo player", 
			ru="Разрешить программирование системы на Scratch в режиме воспроизведения", 
			it="Consenti al sistema di essere programmato con Scratch in modalità Player", 
			jp="プレイヤーでスクラッチを使用を許可"},
		new langitem { _i=96,
			fr="Réintialise la simulation",
			en="Reset the simulation", 
			cn="重置仿真",
			sp="Reiniciar la programación", 
			cr="Ponovno pokreni simulaciju",
			cl="Reiniciar la programació", 
			pt="Efetuar reset à simulação", 
			ru="Сбросить моделирование", 
			it="Reimposta la simulazione",
			jp="シミュレーションをリセット"},
		new langitem { _i=97, 
			fr="Efface l'élément sélectionné",
			en="Delete the selected item", 
			cn="删除选定项目",
			sp="Borrar el elemento seleccionado",
			cr="Izbriši označenu stavku", 
			cl="Esborrar l'element seleccionat", 
			pt="Apagar o item selecionado",
			ru="Удалить выбранный элемент",
			it="Elimina l'elemento selezionato",
			jp="選択した項目を削除"},
		new langitem { _i=98, 
			fr="Sauvegarde le système", 
			en="Save the device", 
			cn="保存设备", 
			sp="Guardar el sistema", 
			cr="Spremi uređaj", 
			cl="Desar el sistema", 
			pt="Guardar o dispositivo", 
			ru="Сохранить устройство", 
			it="Salva il dispositivo", 
			jp="デバイスを保存"},
		new langitem { _i=99,
			fr="Normalise l'objet sélectionné", 
			en="Normalize the selected objet", 
			cn="规范选定对象", 
			sp="Normalizar el objeto seleccionado", 
			cr="Sredi označeni objekt", 
			cl="Normalitzar l'objecte seleccionat", 
			pt="Normalizar o objeto selecionado", 
			ru="Нормализовать выбранный объект", 
			it="Normalizza l'oggetto selezionato", 
			jp="選択したオブジェを正規化"},
		new langitem { _i=100, 
			fr="Quitter l'éditeur de systèmes ?", 
			en="Quit the device editor?", 
			cn="退出设备编辑器？", 
			sp="Salir del editor de sistemas?", 
			cr="Zatvori uređivač za uređaj?", 
			cl="Sortir de l'editor de sistemes?", 
			pt="Sair do editor de dispositivos?", 
			ru=" Выйти из режима редактирования устройства?", 
			it="Abbandonare l'editor del dispositivo?", 
			jp="デバイスエディタを終了しますか?"},
		new langitem { _i=101, 
			fr="Normalise l'élément sélectionné", 
			en="Normalize the selected item", 
			cn="规范选定项目", 
			sp="Normalizar el objeto seleccionado", 
			cr="Normaliziraj odabranu stavku", 
			cl="Normalitzar l'objecte seleccionat", 
			pt="Normalizar o item selecionado", 
			ru="Нормализовать выбранный элемент", 
			it="Normalizza l'elemento selezionato", 
			jp="選択項目を正規化"},
		new langitem { _i=102, 
			fr="Duplique l'élément sélectionné", 
			en="Duplicate the selected item",
			cn="复制选定项目",
			sp="Duplicar el elemento", 
			cr="Dupliciraj odabranu stavku", 
			cl="Duplicar l'element", 
			pt="Duplicar o item selecionado",
			ru="Дублировать выбранный элемент",
			it="Duplica l'elemento selezionato",
			jp="選択項目を複製"},
		new langitem { _i=103, 
			fr="Charge un système", 
			en="Load a device", 
			cn="载入一个设备",
			sp="Cargar un sistema", 
			cr="Učitaj uređaj",
			cl="Carregar un sistema",
			pt="Carregar um dispositivo", 
			ru="Загрузить устройство", 
			it="Carica un dispositivo",
			jp="デバイスを読込"},
		new langitem { _i=104, 
			fr="Crée un nouveau système", 
			en="Create a new device", 
			cn="创建一个新设备",
			sp="Cargar un nuevo sistema",
			cr="Stvori novi uređaj",
			cl="Carregar un nou sistema",
			pt="Criar um novo dispositivo", 
			ru="Создать новое устройство",
			it="Crea un nuovo dispositivo", 
			jp="新しいデバイスを作成" },
		new langitem { _i=105, 
			fr="Test le système", 
			en="Test the device",
			cn="测试设备",
			sp="Probar el sistema", 
			cr="Ispitaj uređaj",
			cl="Provar el sistema", 
			pt="Testar o dispositivo", 
			ru="Протестировать устройство", 
			it="Prova il dispositivo", 
			jp="デバイスをテスト"},
		new langitem { _i=106, 
			fr="Stoppe le test", 
			en="End the test", 
			cn="停止测试", 
			sp="Termina la prueba", 
			cr="Završi test", 
			cl="Acaba la prova", 
			pt="Terminar o teste", 
			ru="Завершить тестирование", 
			it="Termina il test", 
			jp="テストを終了"},
		new langitem { _i=107, 
			fr="Active le mode manuel",
			en="Activate manual mode", 
			cn="激活手动模式",
			sp="Activar el modo manual", 
			cr="Aktiviraj ručni način rada",
			cl="Activa el mode manual",
			pt="Ativar o modo manual", 
			ru="Активировать ручной режим",
			it="Attiva la modalità manuale",
			jp="手動モード" },
		new langitem { _i=108, 
			fr="Active le mode auto",
			en="Activate auto mode",
			cn="激活自动模式",
			sp="Activar el modo automático",
			cr="Aktiviraj automatski način rada",
			cl="Activa el mode automàtic",
			pt="Ativar o modo auto", 
			ru="Активировать автоматический режим", 
			it="Attiva la modalità automatica", 
			jp="自動モード"},
		new langitem { _i=109, 
			fr="Ouvre la page de configuration", 
			en="Open the setup page",
			cn="打开设置页面",
			sp="Abrir la página de configuración",
			cr="Otvori stranicu postavki",
			cl="Obrir la pàgina de configuració", 
			pt="Abrir a página de setup", 
			ru="Открыть установочную страницу", 
			it="Apri Impostazioni",
			jp="設定ページを開く"},
		new langitem { _i=110, 
			fr="Lance l'éditeur de système", 
			en="Run the systems editor",
			cn="运行系统编辑器",
			sp="Ejecutar el editor de sistemas",
			cr="Pokreni uređivač sustava",
			cl="Executar l'editor de sistemes",
			pt="Executar o editor de sistemas",
			ru="Запустить редактор систем",
			it="Esegui l'editor dei sistemi",
			jp="システム エディタを実行"},
		new langitem { _i=111,
			fr="Lance l'éditeur de simulations", 
			en="Run the simulations editor",
			cn="运行仿真编辑器",
			sp="Ejecutar el editor de simulaciones", 
			cr="Pokreni uređivač simulacija",
			cl="Executar l'editor de simulacions", 
			pt="Executar o editor de simulações",
			ru="Запустить редактор моделирования", 
			it="Esegui l'editor dei simulatori", 
			jp="シミュレーション エディタを実行"},
		new langitem { _i=112, 
			fr="Lance l'éditeur de programme du système",
			en="Run the program editor for the system",
			cn="运行程序编辑系统",
			sp="Ejecutar el editor de programa para el dispositivo",
			cr="Pokreni programski uređivač za sustav",
			cl="Executar l'editor de programa per al dispositiu",
			pt="Executar o editor de programa para o sistema ", 
			ru="Запустить программу редактирования системы", 
			it="Esegui l'editor per il sistema", 
			jp="プログラム エディタを実行"},
		new langitem { _i=113, 
			fr="Active ou désactive le mode plein écran",
			en="Switch to or out fullscreen mode", 
			cn="进入或退出全屏模式",
		    sp="Activar o desactivar el modo pantalla completa", 
		    cr="Uključivanje ili isključivanje punog zaslona",
			cl="Activar o desactivar el mode pantalla completa",
			pt="Mudar para ou sair do modo fullscreen", 
			ru="Включить или выключить полноэкранный режим",
			it="Passa/Esci dalla modalità a schermo intero",
			jp="全画面表示切替" },
		new langitem { _i=114, 
			fr="Retour vers la page de connexion", 
			en="Return to the login page",
			cn="返回登陆页面",
		    sp="Volver a la página de inicio de sesión", 
		    cr="Povratak na stranicu za prijavu", 
		    cl="Tornar a la pàgina d'inici de sessió", 
		    pt="Voltar à página de login", 
		    ru="Вернуться на входную страницу",
		    it="Torna alla pagina di login",
		    jp="ログインページに戻る" },
		new langitem { _i=115, 
			fr="Lance le joueur de simulations", 
			en="Run the simulations player",
			cn="运行仿真",
			sp="Ejecutar el reproductor de simulaciones",
			cr="Pokreni igranje u simulaciji", 
			cl="Executar el reproductor de simulacions", 
			pt="Executar o player de simulações",
			ru="Запустить воспроизведение моделирования", 
			it="Esegui il player delle simulazioni",
			jp="シミュレーションを実行" },
		new langitem { _i=116, 
			fr="Configure les utilisateurs", 
			en="Setup the users", 
			cn="设置用户", 
			sp="Configurar usuarios", 
			cr="Postavljanje korisnika", 
			cl="Establir els usuaris", 
			pt="Configurar os utilizadores",
			ru="Сконфигурировать пользователей", 
			it="Imposta gli utenti", 
			jp="ユーザー設定"},
		new langitem { _i=117,
			fr="Demander une licence d'essai gratuite",
			en="Request a free trial license",
			cn="申请免费试用许可证",
			sp="Solicitar una licencia de prueba gratuita",
			cr="Zatraži besplatnu probnu licencu",
			cl="Demana una llicència de prova gratuïta",
			pt="Pedir uma licença trial gratuita ",
			ru="Запросить лицензию на бесплатный пробный период",
			it="Richiedi la versione di prova",
			jp="無料試用版ライセンス依頼"},
		new langitem { _i=118, 
			fr="Importer",
			en="Import",
			cn="导入",
			sp="Importar",
			cr="Uvoz",
			cl="Importa",
			pt="Importar",
			ru="Импорт",
			it="Importa",
			jp="読込"},
		new langitem { _i=119,
			fr="Ouvrir",
			en="Open",
			cn="开启",
			sp="Abrir",
			cr="Otvori",
			cl="Obrir",
			pt="Abrir",
			ru="Открыть",
			it="Apri",
			jp="開く"},
		new langitem { _i=120,
			fr="Supprimer ?",
			en="Delete?",
			cn="删除？",
			sp="Borrar?",
			cr="Izbrisati?",
			cl="Esborrar?",
			pt="Eliminar?",
			ru="Удалить?",
			it="Eliminare?",
			jp="削除?"},
		new langitem { _i=121,
			fr="Oui",
			en="Yes",
			cn="是",
			sp="Sí",
			cr="Da",
			cl="Sí",
			pt="Sim",
			ru="Да",
			it="Sì",
			jp="はい"},
		new langitem { _i=122,
			fr="Non",
			en="No",
			cn="否",
			sp="?o",
			cr="Ne",
			cl="?O",
			pt="Não",
			ru="Нет",
			it="No",
			jp="いいえ"},
		new langitem { _i=123,
			fr="Partager",
			en="Share",
			cn="共享",
			sp="Compartir",
			cr="Podijeli",
			cl="Compartir",
			pt="Partilhar",
			ru="Расшарить",
			it="Condividi",
			jp="共有"},
		new langitem { _i=124,
			fr="Recevoir un partage",
			en="Receive a sharing",
			cn="接收一个共享",
			sp="Recibir una compartición",
			cr="Primanje dijeljenja",
			cl="Rebre una compartició",
			pt="Receber uma partilha",
			ru="Получить расшаренные данные",
			it="Ricevi di condivisione",
			jp="Receive a sharing"},
		new langitem { _i=125,
			fr="Code de partage :",
			en="Sharing code:",
			cn="共享代码:",
			sp="Compartir código",
			cr="Kôd dijeljenja:",
			cl="Compartir codi",
			pt="Código de partilha:",
			ru="Код для расшаривания:",
			it="Codice di condivisione:",
			jp="コードの共有:"},
		new langitem { _i=126,
			fr="Envoyer par email",
			en="Send by email",
			cn="通过邮件发送",
			sp="Enviar por email",
			cr="Pošaljite e-poštom",
			cl="Enviar per email",
			pt="Enviar por email",
			ru="Отправить электронную почту",
			it="Invia tramite email",
			jp="メール送信"},
		new langitem { _i=127, 
			fr="Scène importée", 
			en="Scene has been imported",
			cn="场景已经成功导入", 
			sp="Se ha importado el escenario",
			cr="Vježba je uvezena", 
			cl="S'ha importat l'escenari", 
			pt="A cena foi importada",
			ru="Сцена импортирована",
			it="La scena è stata importata",
			jp="シーンは読込された。"},
		new langitem { _i=128, 
			fr="L'import a échoué",
			en="Import has failed", 
			cn="导入失败",
			sp="Fallo en la importación",
			cr="Neuspješan uvoz",
			cl="Fallada en la importació", 
			pt="A importção falhou",
			ru="Импорт не выполнен", 
			it="Importazione fallita!",
			jp="読込失敗しました。"},
		new langitem { _i=129, 
			fr="Sélection d'une scène à partager",
			en="Select a scene to share",
			cn="选择一个将要分享的场景", 
			sp="Selecciona el escenario a compartir", 
			cr="Odabir vježbe za dijeljenje",
			cl="Selecciona l'escenari a compartir", 
			pt="Selecionar uma cena para partilhar",
			ru="Выбрать сцену для расшаривания",
			it="Seleziona una scena da condividere",
			jp="共有シーン選択"},
		new langitem { _i=130, 
			fr="Entrez le code de partage", 
			en="Enter the sharing code",
			cn="进入共享代码",
			sp="Introduce el código para compartir",
			cr="Upis kôda za dijeljenje",
			cl="Introdueix el codi per compartir",
			pt="Inserir o código de partilha ", 
			ru="Ввести код для расшаривания", 
			it="Inserisci il codice di condivisione",
			jp="共有コードを入力" },
		new langitem { _i=131,
			fr="Retourne au menu de configuration",
			en="Go back to setup menu",
			cn="返回设置菜单",
			sp="Volver al menú de configuración",
			cr="Povratak na izbornik postavki",
			cl="Tornar a menú de configuració", 
			pt="Voltar ao menu de setup", 
			ru="Вернуться в меню установки",
			it="Torma al menu Impostazioni",
			jp="設定メニューに戻る"},
		new langitem { _i=132,
			fr="Licence accordée à", 
			en="License granted to", 
			cn="许可证授予", 
			sp="Licencia otorgada a", 
			cr="Licenca odobrena na",
			cl="Llicència atorgada a",
			pt="Licença concedida a", 
			ru="Лицензия выдана", 
			it="Licenza concessa a",
			jp="License granted to"},
		new langitem { _i=133, 
			fr="Edition Premium",
			en="Premium Edition", 
			cn="高级版", 
			sp="Edición Premium", 
			cr="Premium izdanje",
			cl="Edició Premium",
			pt="Edição Premium", 
			ru="Версия Премиум", 
			it="Versione Premium", 
			jp="プレミアム" },
		new langitem { _i=134, 
			fr="Edition Standard",
			en="Standard Edition",
			cn="标准版",
			sp="Edición Estándar",
			cr="Standardno izdanje",
			cl="Edició Estàndard",
			pt="Edição Standard", 
			ru="Версия Стандарт", 
			it="Versione Standard", 
			jp="スタンダード" },
		new langitem { _i=135, 
			fr="Mode Player",
			en="Player mode",
			cn="运行模式",
			sp="Modo jugador",
			cr="Igrački način rada",
			cl="Mode jugador",
			pt="Modo jogador",
			ru="Режим воспроизведения", 
			it="Modalità Player", 
			jp="プレイヤーモード"},
		new langitem { _i=136,
			fr="Edition Un robot", 
			en="One robot Edition", 
			cn="基础版", 
			sp="Edición Un robot", 
			cr="Izdanje Jedan robot", 
			cl="Edició Un robot", 
			pt="Edição Um Robô", 
			ru="Версия Один робот", 
			it="One robot Edition", 
			jp="ロボット1台用"},
		new langitem { _i=137, 
			fr="Mode Player Un robot",
			en="Player mode One robot",
			cn="单个机器人的运行模式",
			sp="Modo reproductor Un robot",
			cr="Igrački način rada Jedan robot",
			cl="Mode reproductor Un robot",
			pt="Modo Player Um Robô",
			ru="Режим воспроизведения Один робот",
			it="Modalità Player One Robot",
			jp="Player mode One robot"},
		new langitem { _i=138, 
			fr="Retourne à la page de connexion", 
			en="Go back to login page", 
			cn="返回登录界面", 
			sp="Volver a la página de inicio de sesión",
			cr="Povratak na stranicu za prijavu", 
			cl="Tornar a la pàgina d'inici de sessió", 
			pt="Voltar à página de login", 
			ru="Вернуться на входную страницу", 
			it="Torna alla pagina di Login",
			jp="ログインページに戻る" },
		new langitem { _i=139,
			fr="Très basse",
			en="Very low",
			cn="非常低",
			sp="Muy bajo",
			cr="Veoma nisko",
			cl="Molt baix",
			pt="Muito baixo ",
			ru="Очень низкий",
			it="Molto bassa",
			jp="Very low"},
		new langitem { _i=140,
			fr="Basse",
			en="Low",
			cn="低",
			sp="Bajo",
			cr="Nisko",
			cl="Baix",
			pt="Baixo",
			ru="Низкий",
			it="Bassa",
			jp="Low"},
		new langitem { _i=141,
			fr="Moyenne",
			en="Medium",
			cn="中等",
			sp="Medio",
			cr="Srednje",
			cl="Medi",
			pt="Médio",
			ru="Средний",
			it="Media",
			jp="Medium"},
		new langitem { _i=142,
			fr="Haute",
			en="High",
			cn="高",
			sp="Alto",
			cr="Visoko",
			cl="Alt",
			pt="Alto",
			ru="Высокий",
			it="Alta",
			jp="High"},
		new langitem { _i=143,
			fr="Très haute",
			en="Very high",
			cn="非常高",
			sp="Muy alto",
			cr="Veoma visoko",
			cl="Molt alt",
			pt="Muito alto",
			ru="Очень высокий",
			it="Molto alta",
			jp="Very high"},
		new langitem { _i=144,
			fr="Ultra",
			en="Ultra",
			cn="顶级",
			sp="Ultra",
			cr="Ultra",
			cl="Ultra",
			pt="Ultra",
			ru="Ультра",
			it="Ultra",
			jp="Ultra"},
		new langitem { _i=145,
			fr="Eteint",
			en="Turn off",
			sp="apagar",
			cn="关闭",
			cr="Isključi",
			cl="apagar",
			pt="Desligar",
			ru="Выключить",
			it="Spegni",
			jp="Turn off"},
		new langitem { _i=146,
			fr="Allume",
			en="Turn on",
			sp="encender",
			cn="打开",
			cr="Uključi",
			cl="encendre",
			pt="Ligar",
			ru="Включить",
			it="Accendi",
			jp="Turn on"},
		new langitem { _i=147,
			fr="Défini la couleur",
			en="Set color",
			sp="establecer color",
			cn="设置颜色",
			cr="Postavi boju",
			cl="establir color",
			pt="Definir cor",
			ru="Установить цвет",
			it="Imposta colore",
			jp="Set color"},
		new langitem { _i=148,
			fr="pour",
			en="for",
			sp="para",
			cn="for",
			cr="za",
			cl="per",
			pt="para",
			ru="для",
			it="per",
			jp="for"},
		new langitem { _i=149,
			fr="Rouge {V:100}%, Vert {V:100}%, Bleu {V:100}%",
			en="Red {V:100}%, Green {V:100}%, Blue {V:100}%",
			sp="Rojo {V:100}%, Verde {V:100}%, Azul {V:100}%",
			cn="红 {V:100}%, 绿 {V:100}%, 蓝 {V:100}%",
			cr="Crvena {V:100}%, Zelena {V:100}%, Plava {V:100}%",
			cl="Vermell {V:100}%, Verd {V:100}%, Blau {V:100}%",
			pt="Vermelho {V:100}%, Verde {V:100}%, Azul {V:100}% ",
			ru="Красный {V:100}%, Зеленый {V:100}%, Синий {V:100}%",
			it="Rosso {V:100}%, Verde {V:100}%, Blu {V:100}%",
			jp="Red {V:100}%, Green {V:100}%, Blue {V:100}%"},
		new langitem { _i=150,
			fr="Composante rouge",
			en="Red component",
			cn="红色元件",
			cr="Crvena komponenta",
			cl="sensor de distància",
			pt="Componente Vermelho ",
			ru="Красный компонент",
			it="Componente Rosso",
			jp="Red component"},
		new langitem { _i=151,
			fr="Composante verte",
			en="Green component",
			cn="绿色元件",
			cr="Zelena komponenta",
			cl="",
			pt="Component Verde",
			ru="Зеленый компонент",
			it="Componente Verde",
			jp="Green component"},
		new langitem { _i=152,
			fr="Composante bleue",
			en="Blue component",
			cn="蓝色元件",
			cr="Plava komponenta",
			cl="",
			pt="Componente Azul",
			ru="Синий компонент",
			it="Componente Blu",
			jp="Blue component"},
		new langitem { _i=153,
			fr="Capteur de distance (valeur entre 0 et 1)",
			en="Distance sensor (value between 0 and 1)",
			sp="sensor de distancia",
			cn="距离传感器",
			cr="Senzor udaljenosti",
			cl="",
			pt="Sensor de distância (valor entre 0 e 1) ",
			ru="Датчик расстояния (значение между 0 и 1)",
			it="Sensore di distanza (valore tra 0 e 1)",
			jp="Distance sensor (value between 0 and 1)"},
		new langitem { _i=154,
			fr="Vrai",
			en="True",
			sp="verdadero",
			cn="真",
			cr="Istinit",
			cl="veritable",
			pt="Verdadeiro",
			ru="Верно",
			it="Vero",
			jp="True"},
		new langitem { _i=155,
			fr="Faux",
			en="False",
			sp="falso",
			cn="假",
			cr="Lažan",
			cl="fals",
			pt="Falso",
			ru="Неверно",
			it="Falso",
			jp="False"},
		new langitem { _i=156,
			fr="Ligne détectée",
			en="Line detected",
			sp="línea detectada",
			cn="检测边线",
			cr="Linija prepoznata",
			cl="línia detectada",
			pt="Linha detetada ",
			ru="Линия определена",
			it="Linea rilevata",
			jp="Line detected"},
		new langitem { _i=157,
			fr="Objet détecté",
			en="Object detected",
			sp="Objeto detectado",
			cn="检测对象",
			cr="Objekt prepoznat",
			cl="Objecte detectat",
			pt="Objeto detetado",
			ru="Объект определен",
			it="Oggetto rilevato",
			jp="Object detected"},
		new langitem { _i=158,
			fr="Défini la puissance du moteur",
			en="Set motor power",
			sp="establecer la potencia del motor",
			cn="设定电机功率",
			cr="Postavi snagu motora",
			cl="establir la potència del motor",
			pt="Definir potência motor",
			ru="Установить мощность мотора",
			it="Imposta potenza motore",
			jp="Set motor power"},
		new langitem { _i=159,
			fr="à",
			en="to",
			sp="a",
			cn="to",
			cr="na",
			cl="a",
			pt="a",
			ru="для",
			it="a",
			jp="to"},
			new langitem { _i=160,
			fr="Défi terminé !",
			en="Challenge finished!",
			sp="¡Desafío terminado!",
			cn="挑战完成！",
			cr="Vježba je završena!",
			cl="Desafiament acabat!",
			pt="Desafio terminado!",
			ru="Задача завершена!",
			it="Sfida terminata!",
			jp="Challenge finished!"},
			new langitem { _i=161,
			fr="Niveau",
			en="Level",
			sp="Nivel",
			cn="等级",
			cr="Zadatak",
			cl="Nivell",
			pt="Nível",
			ru="Уровень",
			it="Livello",
			jp="Level"},
			new langitem { _i=162,
			fr="terminé",
			en="finished",
			sp="terminado",
			cn="完成",
			cr="gotov",
			cl="acabat",
			pt="terminado",
			ru="завершено",
			it="Finito",
			jp="finished"},
			new langitem { _i=163,
			fr="(édition...)",
			en="(edit...)",
			sp="(editar ...)",
			cn="(编辑...)",
			cr="(uredi...)",
			cl="(editar ...)",
			pt="(editar...)",
			ru="(редактирование...)",
			it="(modifica...)",
			jp="(edit...)"},
			
			new langitem { _i=164,
			fr="Voulez-vous vraiment vous déconnecter ?",
			en="Do you really want to logout?",
			cn="确定退出？",
			sp="¿Realmente quieres cerrar sesión?",
			cr="Da li se stvarno želiš odjaviti?",
			cl="Realment vols tancar sessió?",
			pt="Pretende mesmo sair?",
			ru="Вы действительно хотите выйти?",
			it="Vuoi davvero effetuare il logout?",
			jp="Do you really want to logout?"},
			new langitem { _i=165,
			fr="Effacer définitivement l'utilisateur",
			en="Sure you want to delete user",
			cn="确认删除用户",
			sp="Seguro que quieres eliminar el usuario",
			cr="Sigurno želite izbrisati korisnika",
			cl="Segur que vols eliminar l'usuari",
			pt="Pretende mesmo eliminar utilizador?",
			ru="Уверены, что хотите удалить пользователя?",
			it="Si è certi di voler eliminare l'utente?",
			jp="Sure you want to delete user"},
			new langitem { _i=166,
			fr="Tout effacer",
			en="Delete all",
			cn="全部删除",
			sp="Eliminar todo",
			cr="Izbrisati sve",
			cl="Eliminar tot",
			pt="Eliminar todos",
			ru="Удалить все записи",
			it="Elimina tutto",
			jp="Delete all"},
			new langitem { _i=167,
			fr="Exporter",
			en="Export",
			cn="导出",
			sp=" Exportar",
			cr="Izvoz",
			cl="Exportar",
			pt="Exportar",
			ru="Экспорт",
			it="Esporta",
			jp="Export"},
			new langitem { _i=168,
			fr="Configure les groupes d'utilisateurs",
			en="Setup the users groups",
			cn="设置用户组",
			sp=" Configurar los grupos de usuarios",
			cr="Postavljanje korisničkih grupa",
			cl="Configurar els grups d'usuaris",
			pt="Configurar os grupos de utilizadores",
			ru="Сконфигурировать группы пользователей",
			it="Imposta gruppi di utenti",
			jp="Setup the users groups"},
			new langitem { _i=169,
			fr="Filtre",
			en="Filter",
			cn="过滤器",
			sp=" Filtro",
			cr="Filter",
			cl="Filtre",
			pt="Filtrar",
			ru="Фильтр",
			it="Filtra",
			jp="Filter"},
			new langitem { _i=170,
			fr="Enregistrement d'un fichier texte",
			en="Save a text file",
			cn="保存文本文件",
			sp=" Guardar un archivo de texto",
			cr="Spremite tekstualnu datoteku",
			cl="Desar un fitxer de text",
			pt="Guardar ficheiro de texto",
			ru="Сохранить текстовый файл",
			it="Salva file di testo",
			jp="Save a text file"},
			
			new langitem { _i=171,
			fr="Nom(s) des scènes",
			en="Scenes name(s)",
			cn="场景名称",
			sp=" Nombre(s) de escenario(s)",
			cr="Naziv(i) vježbe",
			cl="Nom(s) d'escenari(s)",
			pt="Nome(s) da(s) cena(s)",
			ru="Название(-я) сцен",
			it="Nomi delle scene",
			jp="Scenes name(s)"},
			new langitem { _i=172,
			fr="Editeur de scènes",
			en="Scenes editor",
			cn="场景编辑器",
			sp=" Editor de escenarios",
			cr="Uređivanje vježbi",
			cl="Editor d'escenaris",
			pt="Editor de cenas",
			ru="Редактор сцен",
			it="Editor delle scene",
			jp="Scenes editor"},
			new langitem { _i=173,
			fr="Editeur de systèmes",
			en="Devices editor",
			cn="设备编辑器",
			sp=" Editor de sistemas",
			cr="Uređivanje uređaja",
			cl="Editor de sistemes",
			pt="Editor de dispositivos",
			ru="Редактор устройств",
			it="Editor dei dispositivi",
			jp="Devices editor"},
			new langitem { _i=174,
			fr="Effacer définitivement le groupe",
			en="Really delete the group",
			cn="确认删除该组",
			sp=" Eliminar definitivamente el grupo",
			cr="Stvarno izbrisati grupu",
			cl="Eliminar definitivament el grup",
			pt="Eliminar mesmo o grupo",
			ru="Действительно удалить группу",
			it="Si è certi di voler eliminare il gruppo?",
			jp="Really delete the group"},
			new langitem { _i=175,
			fr="Ecraser",
			en="Overwrite",
			cn="覆盖",
			sp="",
			cl="",
			cr="Pisati preko",
			pt="Overwrite",
			ru="Перезаписать",
			it="Sovrascrivi",
			jp="Overwrite"},
			new langitem { _i=176,
			fr="Le fichier est en lecture seule",
			en="The file is read-only",
			cn="文件是只读的",
			sp="",
			cl="",
			cr="Datoteka je samo za čitanje",
			pt="O ficheiro é apenas de leitura",
			ru="Файл в режиме чтения",
			it="Il file è di sola lettura",
			jp="The file is read-only"},
		new langitem { _i=177,
			fr="Chargement de la liste des scènes",
			en="Loading scenes list", 
			cn="加载场景列表", 
			sp="",
			cl="",
			cr="Učitavanje popisa vježbi",
			pt="A carregar lista de cenas",
			ru="Загрузка списка сцен", 
			it="Caricamento lista delle scene", 
			jp="Loading scenes list"},
		new langitem { _i=178,
			fr="Chargement de la liste des programmes",
			en="Loading programs list", 
			cn="加载程序列表", 
			sp="",
			cl="",
			cr="Učitavanje popisa programa",
			pt="A carregar lista de programas",
			ru="Загрузка списка программ", 
			it="Caricamento lista dei programmi", 
			jp="Loading programs list"},
		new langitem { _i=179,
			fr="Défini l'angle en degrés",
			en="Set angle (degrees)", 
			cn="设置角度 (度)", 
			sp="",
			cl="",
			cr="",
			pt="Definir ângulo (graus)",
			ru="Установить угол (градусы)",
			it="Imposta angolo (gradi)", 
			jp="Set angle (degrees)"},
		new langitem { _i=180,
			fr="Variables",
			en="Variables", 
			cn="变量", 
			sp="",
			cl="",
			cr="Varijable",
			pt="Variáveis",
			ru="Переменные",
			it="Variabili",
			jp="変数"},
		new langitem { _i=181,
			fr="Echec de l'initialisation de la session multi utilisateurs",
			en="Online multi users session initialization failed", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Inicialização da sessão multi utilizadores online falhou servidor",
			ru="Инициализация многопользовательской онлайн сессии не выполнена", 
			it="Inizializzazione sessione Multi utente online fallita", 
			jp="Online multi users session initialization failed"},
		new langitem { _i=182,
			fr="Vous devez disposer d'une licence Premium pour activer le mode multi utilisateurs en ligne",
			en="You must use a Premium license to use the online multi users mode", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Tem de utilizar uma licença Premium para usar o modo multi-utilizador online",
			ru="Для использования многопользовательского режима онлайн требуется лицензия Премиум", 
			it="Devi avere una licenza Premium per potere utilizzare la modalità Multi utente online", 
			jp="You must use a Premium license to use the online multi users mode"},
		new langitem { _i=183,
			fr="Echec de l'initialisation de la session multi utilisateurs: plus de slot disponible sur le serveur",
			en="Online multi users session initialization failed: no more slot available on server", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Initialização da sessão multi-utilizadores online falhou: não existe slot disponível no servidor ", 
			ru="Инициализация многопользовательской онлайн сессии не выполнена: на сервере отсутствуют свободные слоты", 
			it="Inizializzazione sessione Multi utente online fallita: tutti gli slot sul server sono occupati", 
			jp="Online multi users session initialization failed: no more slot available on server"},
		new langitem { _i=184,
			fr="Echec de l'initialisation de la session multi utilisateurs: pas de réponse du serveur",
			en="Online multi users session initialization failed: no answer from server", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Inicialização da sessão multi-utilizadores online falhou: nenhuma resposta do servidor ", 
			ru="Инициализация многопользовательской онлайн сессии не выполнена: сервер не отвечает", 
			it="Inizializzazione sessione Multi utente online fallita: il server non risponde", 
			jp="Online multi users session initialization failed: no answer from server"},
		new langitem { _i=185,
			fr="Votre licence est encore active pour",
			en="Your license is still active during", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="A sua licença ainda está ativa durante ", 
			ru="Ваша лицензия действует еще", 
			it="La tua licenza è attiva ancora per", 
			jp="Your license is still active during"},
		new langitem { _i=186,
			fr="jours",
			en="days", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="dias", 
			ru="дней", 
			it="giorni", 
			jp="days"},
		new langitem { _i=187,
			fr="Demande de renouvellement",
			en="Renewal request", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Pedido de renovação ", 
			ru="Запрос на пролонгацию", 
			it="Richiesta di rinnovo", 
			jp="Renewal request"},
		new langitem { _i=188,
			fr="Code simulation multi utilisateurs :",
			en="Multi users simulation code:", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Código simulação multi-utilzadores:",
			ru="Код для многопользовательского моделирования:",
			it="Codice di simulazione Multi utente:", 
			jp="Multi users simulation code:"},
		new langitem { _i=189,
			fr="Code simulation multi utilisateurs",
			en="Multi users simulation code", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Código simulação multi-utilzadores", 
			ru="Код для многопользовательского моделирования", 
			it="Codice di simulazione Multi utente", 
			jp="Multi users simulation code"},
		new langitem { _i=190,
			fr="Code de session multi utilisateurs non valide",
			en="Multi users session code is not valid", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Código de sessão multi-utilizadores não é válido", 
			ru="Код многопользовательской сессии недействителен", 
			it="Il codice della sessione Multi utente non è valido", 
			jp="Multi users session code is not valid"},
		new langitem { _i=191,
			fr="Le code de partage est erronné",
			en="The sharing code is not valid", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="O código de partilha não é válido",
			ru="код для расшаривания недействителен", 
			it="Il codice di condivisione non è valido", 
			jp="The sharing code is not valid"},
		new langitem { _i=192,
			fr="Impossible de rejoindre la session multi utilisateurs:",
			en="Cannot reach the multi users session:", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Não é possível alcançar a sessão multi-utilizadores", 
			ru="Невозможно открыть многопользовательскую сессию:", 
			it="Impossibile raggiungere la sessione Multi utente:", 
			jp="Cannot reach the multi users session:"},
		new langitem { _i=193,
			fr="le nombre maximum d'utilisateurs est déjà atteint",
			en="The maximum number of users is already reached", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="O número máximo de utilizadores já foi alcançado",
			ru="Достигнуто максимальное количество пользователей", 
			it="Il numero massimo di utenti è già stato raggiunto", 
			jp="The maximum number of users is already reached"},
		new langitem { _i=194,
			fr="Connexion à la session multi utilisateurs et chargement de la scène",
			en="Connecting to multi users session and scene downloading", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="A conectar à sessão multi-utilizadores e a fazer download da cena", 
			ru="Выполняется подключение к многопользовательской сессии и сцене", 
			it="Connessione alla sessione Multi utente e scaricamento della scena", 
			jp="Connecting to multi users session and scene downloading"},
		new langitem { _i=195,
			fr="Echec à la connexion à la session multi utilisateurs: pas de réponse du serveur",
			en="Online multi users session connection failed: no answer from server", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Conexão à sessão multi-utilizadores online falhou: nenhuma resposta do servidor ", 
			ru="Соединение многопользовательской онлайн сессии не установлено: сервер не отвечает", 
			it="Connessione sessione Multi utente online fallita: il server non risponde", 
			jp="Online multi users session connection failed: no answer from server"},
		new langitem { _i=196,
			fr="Echec à la connexion à la session multi utilisateurs",
			en="Online multi users session connection failed", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Conexão à sessão multi-utilizadores online falhou", 
			ru="Соединение многопользовательской онлайн сессии не установлено", 
			it="Connessione sessione Multi utente online fallita", 
			jp="Online multi users session connection failed"},
		new langitem { _i=197,
			fr="La connexion avec le serveur multi utilisateurs a été interrompue",
			en="The connection with the multi users server has been stopped", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="A conexão com o servidor multi-utilizadores foi interrompida", 
			ru="Соединение с многопользовательским сервером прервано", 
			it="La connessione con il server Multi utente è stata interrotta", 
			jp="The connection with the multi users server has been stopped"},
		new langitem { _i=198,
			fr="Pseudonyme", 
			en="Alias", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Alias", 
			ru="Алиас", 
			it="Alias", 
			jp="Alias"},
		new langitem { _i=199,
			fr="Non connecté", 
			en="Not connected", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Não conectado", 
			ru="Соединение отсутствует", 
			it="Non connesso", 
			jp="Not connected"},
		new langitem { _i=200,
			fr="Entrez l'URL du serveur (serveur local 127.0.0.1 si vide) :",
			en="Enter the URL of the server (local server 127.0.0.1 if void):", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Introduzir o URL do servidor (servidor local 127.0.0.1 se vazio):",
			ru="Ввести URL-адрес сервера (локальный сервер 127.0.0.1, если пусто)", 
			it="Inserisci l'URL del server (server locale 127.0.0.1 se vuoto):", 
			jp="Enter the URL of the server (local server 127.0.0.1 if void):"},
		new langitem { _i=201,
			fr="URL", 
			en="URL", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="URL", 
			ru="URL-адрес", 
			it="URL", 
			jp="URL"},
		new langitem { _i=202,
			fr="URL non valide", 
			en="Invalid URL", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="URL inválido ", 
			ru="Недействительный URL-адрес", 
			it="URL non valido", 
			jp="Invalid URL"},
		new langitem { _i=203,
			fr="Continuer", 
			en="Continue", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Continuar", 
			ru="Продолжить", 
			it="Continua", 
			jp="Continue"},
		new langitem { _i=204,
			fr="Ou chercher un serveur disponible dans le cloud",
			en="Or search for an available server in the cloud", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Ou procurar um servidor disponível na cloud", 
			ru="Или выполнить поиск доступного сервера в облаке", 
			it="oppure cerca un server disponibile nel cloud",
			jp="Or search for an available server in the cloud"},
		new langitem { _i=205,
			fr="Code de session en multi utilisateurs :",
			en="Multi users session code:", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Código sessão multi-utilizadores:", 
			ru="Код многопользовательской сессии:", 
			it="Codice sessione Multi utente:", 
			jp="Multi users session code:"},
		new langitem { _i=206,
			fr="Quitte l'éditeur d'interface", 
			en="Quit interface editor", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Sair do editor de interface", 
			ru="Выйти из редактора интерфейса", 
			it="Abbandona l'editor dell'interfaccia", 
			jp="Quit interface editor"},
		new langitem { _i=207,
			fr="Exporte le programme", 
			en="Export program", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Exportar programa", 
			ru="Экспортировать программу", 
			it="Esporta il programma", 
			jp="Export program"},
		new langitem { _i=208,
			fr="Export d'un programme Scratch", 
			en="Export a Scratch program", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Exportar um programa Scratch", 
			ru="Экспортировать программу Scratch", 
			it="Esporta il programma per Scratch", 
			jp="Export a Scratch program"},
		new langitem { _i=209,
			fr="Quitte l'éditeur Python", 
			en="Quit python editor", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Sair do editor Python", 
			ru="Выйти из редактора Python", 
			it="Abbandona l'editor Python", 
			jp="Quit python editor"},
		new langitem { _i=210,
			fr="Jouer le fréquence", 
			en="Play sound at frequency of", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Tocar som na frequência de", 
			ru="Проигрывать звуки на частоте", 
			it="Riproduci suono alla frequenza di", 
			jp="Play sound at frequency of"},
		new langitem { _i=211,
			fr="Hz pendant", 
			en="Hz for", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Hz durante", 
			ru="Гц в", 
			it="Hz per", 
			jp="Hz for"},
		new langitem { _i=212,
			fr="secondes", 
			en="secondes", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="segundos", 
			ru="секундах", 
			it="secondi", 
			jp="secondes"},
		new langitem { _i=213,
			fr="Capteur d'intensité lumineuse (valeur entre 0 et 1)",
			en="Light intensity sensor (value between 0 and 1)", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Sensor de intensidade de luz (valor entre 0 e 1) ",
			ru="Датчик уровня интенсивности света (значение от 0 до 1)", 
			it="Sensore di intensità luminosa (valotre tra 0 e 1)", 
			jp="Light intensity sensor (value between 0 and 1)"},
		new langitem { _i=214,
			fr="Capteur d'intensité sonore (valeur entre 0 et 1)", 
			en="Loundness sensor (value between 0 and 1)", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Sensor de intensidade de som (valor entre 0 e 1) ",
			ru="Датчик уровня громкости (значение от 0 до 1)", 
			it="Sensore di suono (valore tra 0 e 1)", 
			jp="Loundness sensor (value between 0 and 1)"},
		new langitem { _i=215,
			fr="Stoppe le programme pour le ou les systèmes", 
			en="Stop the program for the system(s)",
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Parar o programa para o(s) sistema(s) ", 
			ru="Остановить выполнение программы для систем(-ы)", 
			it="Ferma il programma per il sistema", 
			jp="Stop the program for the system(s)"},
		new langitem { _i=216,
			fr="Cette scène contient un ou plusieurs éléments soumis à droits d'utilisation, rapprochez-vous svp du créateur de cette scène pour obtenir plus d'informations à ce sujet",			
			en="This scene contains one or more elements subject to rights of use, please contact the creator of this scene for more information on this subject", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Esta cena contém um ou mais elementos sujeitos a direitos de utilização, por favor contactar o criador desta cena para mais informações sobre este assunto",
			ru="В этой сцене содержится один и более элементов, на которые есть права использования, необходимо связаться с автором сцены для получения более подробной информации", 
			it="Questa scena contiene uno o più elementi soggetti a diritti di utilizzo, contatta il creatore di questa scena per maggiori informazioni.", jp="This scene contains one or more elements subject to rights of use, please contact the creator of this scene for more information on this subject"},
		new langitem { _i=217,
			fr="Lien Rotation Ext : impossible de créer un lien avec l'objet", 
			en="Rotation Ext Link: failed to create a link with object", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Rotation Ext Link: falha ao criar link com o objeto", 
			ru="Вращение внешней ссылки: не удалось создать ссылку на объект", 
			it="Rotazione connessione esterna: creazione del collegamento con l'oggetto fallita", 
			jp="Rotation Ext Link: failed to create a link with object"},
		new langitem { _i=218,
			fr=": objet non trouvé", 
			en=": object not found", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt=": objeto não encontrado", 
			ru="объект не найден", 
			it=": oggetto non trovato", 
			jp=": object not found"},
		new langitem { _i=219,
			fr="Le code est erronné", 
			en="Invalid code", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Código inválido", 
			ru="недействительный код", 
			it="Codice non valido", 
			jp="Invalid code"},
		new langitem { _i=220,
			fr="Lien Double fixe: impossible de créer un lien avec l'objet", 
			en="Double fixed link: failed to create a link with object", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Link fixo duplicado: falha ao criar link com objeto",
			ru="Двойная фиксированная ссылка: не удалось установить ссылку на объект",
			it="Doppio collegamento fisso: creazione del collegamento con l'oggetto fallita",
			jp="Double fixed link: failed to create a link with object"},
		new langitem { _i=221,
			fr="Import d'un programme Scratch", 
			en="Import a Scratch program", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Importar um programa Scratch", 
			ru="Импортировать программу Scratch ", 
			it="Importa un programma da Scratch", 
			jp="Import a Scratch program"},
		new langitem { _i=222,
			fr="Importe un programme", 
			en="Import a program", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Importar um programa ", 
			ru="Импортировать программу", 
			it="Importa un programma", 
			jp="Import a program"},
		new langitem { _i=223,
			fr="Envoie le programme dans un système (robot) réel", 
			en="Send the program to a real device", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Enviar o programa para um dispositivo real", 
			ru="Отправить программу на реальное устройство", 
			it="Invia il programma a un dipositivo reale", 
			jp="Send the program to a real device"},
		new langitem { _i=224,
			fr="Export d'un programme pour Microbit", 
			en="Export a program for Microbit", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Exportar um programa para Microbit ", 
			ru="Экспортировать программу для Microbit", 
			it="Esporta il programma per Micro:bit", 
			jp="Export a program for Microbit"},
		new langitem { _i=225,
			fr="Le programme est téléchargé vers la carte Micro:bit et démarrera dés le transfert terminé", 
			en="The program is uploaded to the Micro:bit card and will be launched as soon as the transfer will be complete", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="O programa é transferido para a placa Micro:bit e será executado assim que a transferência for concluída ",
			ru="Программа загружена на карту Micro:bit, будет запущена сразу по завершении трансфера", 
			it="Il programma viene caricato sulla scheda Micro:bit è verra eseguito non appena il trasferimento sarà completato", 
			jp="The program is uploaded to the Micro:bit card and will be launched as soon as the transfer will be complete"},
		new langitem { _i=226,
			fr="Export d'un programme pour Arduino", 
			en="Export a program for Arduino", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Exportar um programa para Arduino ", 
			ru="Экспортировать программу для Arduino", 
			it="Esporta il programma per Arduino", 
			jp="Export a program for Arduino"},
		new langitem { _i=227,
			fr="Simplifie la géométrie", 
			en="Simplify geometry", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Simplificar geometria", 
			ru="Упростить геометрию", 
			it="Semplifica geometria", 
			jp="Simplify geometry"},
		new langitem { _i=228,
			fr="Shift = déplacer un élément", 
			en="Shift=drag item", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Shift=arrastar item ", 
			ru="Shift = перетащить элемент", 
			it="Shift=trascina elemento", 
			jp="Shift=drag item"},
		new langitem { _i=229,
			fr="Ignoré;Dynamique (forme convexe uniquement);Statique;Pour suivi de ligne", 	
			en="Not used;Dynamic (convex shape only);Static;For line following", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Não utilizado; Dinâmico (apenas figura convexa);Estático;Para seguimento de linha ", 
			ru="Не используется; Динамическое (только для выпуклых форм); Статическое; Для следующих линий", 
			it="Non usato;Dinamico (solo forme convesse);Statico;Per segui-linea", 
			jp="Not used;Dynamic (convex shape only);Static;For line following"},
		new langitem { _i=230,
			fr="Erreur à la génération du programme, vérifiez que le programme source ne comporte pas d'erreur", 
			en="Error while generating code, verify that source code has no error", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Erro ao gerar código, verificar se o código fonte contém algum erro", 
			ru="Ошибка при генерации кода, необходимо удостовериться, что исходный код не содержит ошибку", 
			it="Errore durante la generazione del codice, verificare che il codice sorgente sia corretto", 
			jp="Error while generating code, verify that source code has no error"},
		new langitem { _i=231,
			fr="Chargement d'un fichier texte", 
			en="Loading a text file", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Carregar um ficheiro de texto", 
			ru="Загрузка текстового файла", 
			it="Caricamento file di testo", 
			jp="Loading a text file"},
		new langitem { _i=232,
			fr="Met le port", 
			en="Set port", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="", 
			ru="Установить порт", 
			it="Imposta porta", 
			jp="Set port"},
		new langitem { _i=233,
			fr="Défini le port", 
			en="Set port", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="", 
			ru="Установить порт", 
			it="Imposta porta", 
			jp="Set port"},
		new langitem { _i=234,
			fr="comme", 
			en="as", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="", 
			ru="как", 
			it="come", 
			jp="as"},
		new langitem { _i=235,
			fr="Entrée", 
			en="Input", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="", 
			ru="Ввод", 
			it="Input", 
			jp="Input"},
		new langitem { _i=236,
			fr="Sortie", 
			en="Output", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="", 
			ru="Вывод", 
			it="Output", 
			jp="Output"},
		new langitem { _i=237,
			fr="Etat du port", 
			en="Stat for port", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="", 
			ru="Запустить для порта", 
			it="Stat porta", 
			jp="Stat for port"},
		new langitem { _i=238,
			fr="Quitte l'éditeur de systèmes",
			en="Quit devices editor", 
			cn="", 
			sp="",
			cl="",
			cr="",
			pt="Sair do editor de dispositivos", 
			ru="Выйти из редактора устройств", 
			it="Chiudi l'editor dei dispositivi", 
			jp="Quit devices editor"},
		new langitem { _i=239,
			fr="Mettre",
			en="Set", 
			cn="",
			sp="",
			cl="",
			cr="",
			pt="Definir",
			ru="Установить",
			it="Imposta",
			jp="Set"},
		new langitem { _i=240,
			fr="à la valeur", 
			en="to value", 
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="на значение",
			it="come valore",
			jp="to value"},
		new langitem { _i=241,
			fr="Sauvegarde le programme du système dans le cloud", 
			en="Save the device program to the cloud", 
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Сохранить программу для устройства в облако",
			it="Salva il programma del dispositivo nel cloud",
			jp="Save the device program to the cloud"},
		new langitem { _i=242,
			fr="Valeur du port", 
			en="Port value", 
			cn="",
			sp="",
			cl="",
			cr="",
			pt="", 
			ru="Значение порта", 
			it="Valore porta",
			jp="Port value"},
		new langitem { _i=243,
			fr="Publier sur la boutique talsaro store",
			en="Publish on talsaro store",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Опубликовать в магазине Talsaro",
			it="Pubblica nello store di Talsaro",
			jp="Publish on talsaro store"},
		new langitem { _i=244,
			fr="Ajouter un système modifiable\n(les utilisateurs pourront utiliser ET modifier ce système)",
			en="Add one editable device\n(users will be able to use AND modify this device)",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Добавить одно редактируемое устройство\n(количество пользователей, которые смогут использовать И модифицировать устройство)",
			it="Aggiungi un dispositivo modificabile (gli utenti potranno utilizzare e modificare questo dispositivo)",
			jp="Add one editable device\n(users will be able to use AND modify this device)"},
		new langitem { _i=245,
			fr="Ajouter un système non modifiable\n(les utilisateurs pourront utiliser ce système mais ne pourront pas le modifier)",
			en="Add one non editable device\n(users will be able to use but not to modify this device)",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Добавить одно нередактируемое устройство\n(количество пользователей, которые смогут использовать, но не модифицировать устройство)",
			it="Aggiungi un dispositivo non modificabile (gli utenti potranno utilizzare ma non modificare questo dispositivo)",
			jp="Add one non editable device\n(users will be able to use but not to modify this device)"},
		new langitem { _i=246,
			fr="Sélection d'un système",
			en="Select one device",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Выбрать одно устройство",
			it="Seleziona un dispositivo",
			jp="Select one device"},
		new langitem { _i=247,
			fr="Code SKU de publication ",
			en="SKU publish code",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="код SKU для публикации ",
			it="Codice SKU da pubblicare",
			jp="SKU publish code"},
		new langitem { _i=248,
			fr="Publier",
			en="Publish",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Опубликовать",
			it="Pubblica",
			jp="Publish"},
		new langitem { _i=249,
			fr="Fermer",
			en="Close",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Закрыть",
			it="Chiudi",
			jp="Close"},
		new langitem { _i=250,
			fr="Abandonner la scène en cours d'édition ?",
			en="Abandon the scene being edited?",
			cn="",
			sp="¿Abandonar la escena que se está editando?",
			cl="",
			cr="",
			pt="Abandonar a cena que está sendo editada?",
			ru="Выйти из редактирования сцены?",
			it="Abbandonare la scena che si sta modificando?",
			jp="Abandon the scene being edited?"},
		new langitem { _i=251,
			fr="Ajouter une scène modifiable\n(les utilisateurs pourront utiliser ET modifier la scène)",
			en="Add one editable scene\n(users will be able to use AND modify this scene)",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Добавить одну редактируемую сцену\n(количество пользователей, которые смогут использовать И модифицировать эту сцену)",
			it="Aggiungi una scena modificabile (gli utenti potranno utilizzare e modificare questa scena)",
			jp="Add one editable scene\n(users will be able to use AND modify this scene)"},
		new langitem { _i=252,
			fr="Sélection d'une scène",
			en="Select one scene",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Выбрать одну сцену",
			it="Seleziona una scena",
			jp="Select one scene"},
		new langitem { _i=253,
			fr="Ajouter une scène non modifiable\n(les utilisateurs pourront utiliser la scène en mode Player)",
			en="Add one non editable scene\n(users will be able to use it in player mode)",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Добавить одну нередактируемую сцену\n (количество пользователей, которые смогут ее использовать в режиме воспроизведения)",
			it="Aggiungi una scena non modificabile (gli utenti potranno utilizarrla in modalità Player)",
			jp="Add one non editable scene\n(users will be able to use it in player mode)"},
		new langitem { _i=254,
			fr="Change de thème",
			en="Change theme",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Изменить тему",
			it="Cambia tema",
			jp="Change theme"},
		new langitem { _i=255,
			fr="Exporter les résultats",
			en="Export results",
			cn="",
			sp="Exportar resultados",
			cl="",
			cr="",
			pt="",
			ru="Экспортировать результаты",
			it="Esporta risultati",
			jp="Export results"},
		new langitem { _i=256,
			fr="DEFI;UTILISATEUR;MOT DE PASSE;DERNIER ESSAI;NOMBRE D'ESSAIS (DUREE DES ESSAIS);NIVEAU ATTEINT;LIEN",
			en="CHALLENGE;USER;PASSWORD;LAST TEST;NUMBER OF TESTS (DURATION OF TESTS);LEVEL ACHIEVED;LINK",
			cn="",
			sp="RETO;USUARIO;CONTRASENA;ULTIMA PRUEBA;NUMERO DE PRUEBAS (DURACION DE PRUEBAS);NIVEL ALCANZADO;LIGA",
			cl="",
			cr="",
			pt="",
			ru="ЗАДАЧА;ПОЛЬЗОВАТЕЛЬ;ПАРОЛЬ;ПОСЛЕДНИЙ ТЕСТ;КОЛИЧЕСТВО ТЕСТОВ (ПРОДОЛЖИТЕЛЬНОСТЬ ТЕСТОВ);ДОСТИГНУТЫЙ УРОВЕНЬ;ССЫЛКА",
			it="SFIDA;UTENTE;PASSWORD;ULTIMO TEST;NUMERO DI TEST (DURATA TEST);LIVELLO RAGGIUNTO;LINK",
			jp="CHALLENGE;USER;PASSWORD;LAST TEST;NUMBER OF TESTS (DURATION OF TESTS);LEVEL ACHIEVED;LINK"},
		new langitem { _i=257,
			fr="Le nom de votre fichier doit obligatoirement commencer par le nom de votre groupe: ",
			en="The file name must begin with the name of your group: ",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Название файла должно начинаться с названия вашей группы: ",
			it="Il nome del file deve iniziare con il nome del tuo gruppo:",
			jp="The file name must begin with the name of your group: "},
			new langitem { _i=258,
			fr="Impossible de charger la scène :",
			en="Can't load scene:",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Сцена не загружается:",
			it="Impossibile caricare la scena:",
			jp="Can't load scene:"},
			new langitem { _i=259,
			fr="Export d'un programme pour Ev3dev",
			en="Export a program for Ev3dev",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Экспорт программы для Ev3dev",
			it="Esporta un programma per Ev3dev",
			jp="Export a program for Ev3dev"},
			new langitem { _i=260,
			fr="Activer moteur",
			en="Run motor",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Движение мотора",
			it="Attiva motore",
			jp="Run motor"},
			new langitem { _i=261,
			fr="à la vitesse",
			en="with speed",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="на скорости",
			it="con velocità",
			jp="with speed"},
			new langitem { _i=262,
			fr="faire tourner de",
			en="turn",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="поворот",
			it="gira",
			jp="turn"},
			new langitem { _i=263,
			fr="degrés",
			en="degrees",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="градусы",
			it="gradi",
			jp="degrees"},
			new langitem { _i=264,
			fr="Rotation moteur",
			en="Motor rotation",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Вращение мотора",
			it="Rotazione del motore",
			jp="Motor rotation"},
			new langitem { _i=265,
			fr="Définir couleur led",
			en="Set led",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Установка фонаря",
			it="Imposta led",
			jp="Set led"},
			new langitem { _i=266,
			fr="{V[DROITE;GAUCHE]:DROITE} à {V[ROUGE;VERT;JAUNE;ORANGE;AMBRE;NOIR]:ROUGE}",
			en="{V[RIGHT;LEFT]:RIGHT} à {V[RED;GREEN;YELLOW;ORANGE;AMBER;NOIR]:RED}",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="{V[RIGHT;LEFT]:RIGHT} ({V[ПРАВО;ЛЕВО]:ПРАВО}) à {V[RED;GREEN;YELLOW;ORANGE;AMBER;NOIR]:RED} ({V[КРАСНЫЙ;ЗЕЛЕНЫЙ;ЖЕЛТЫЙ;ОРАНЖЕВЫЙ;ЯНТАРНЫЙ;ЧЕРНЫЙ]:КРАСНЫЙ})",
			it="{V[SINISTRA;DESTRA]:DESTRA} a {V[ROSSO;VERDE;GIALLO;ARANCIO;AMBRA;NERO]:ROSSO}",
			jp="{V[RIGHT;LEFT]:RIGHT} à {V[RED;GREEN;YELLOW;ORANGE;AMBER;NOIR]:RED}"},
			new langitem { _i=267,
			fr="Valeur capteur infrarouge",
			en="Infrared sensor value",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Значение инфракрасного датчика",
			it="Valore sensore infrarossi",
			jp="Infrared sensor value"},
			new langitem { _i=268,
			fr="Valeur capteur ultrason",
			en="Ultrasonic sensor value",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Значение ультразвукового датчика",
			it="Valore sensore ultrasuoni",
			jp="Ultrasonic sensor value"},
			new langitem { _i=269,
			fr="Valeur {V[Lumière;Rouge;Vert;Bleu]:Lumière} capteur de couleur",
			en="Color sensor {V[Light;Red;Green;Blue]:Light} value",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Цветовой сенсор {V[Light;Red;Green;Blue]:Light} ({V[Свет;Красный;Зеленый;Синий]:Свет} значение",
			it="Sensore di colore {V[Luce;Rosso;Verde;Blu]:Luce} valore",
			jp="Color sensor {V[Light;Red;Green;Blue]:Light} value"},
			new langitem { _i=270,
			fr="Abandonner le système en cours d'édition ?",
			en="Abandon the device being edited?",
			cn="",
			sp="¿Abandonar el sistema que se está editando?",
			cl="",
			cr="",
			pt="Abandonar el sistemaa que está sendo editada?",
			ru="Выйти из редактирования устройства?",
			it="Abbandonare il dispositivo che si sta modificando?",
			jp="Abandon the device being edited?"},
			new langitem { _i=271,
			fr="Bloc de programme invalide trouvé pour le système, le programme a été effacé",
			en="Invalid program block found, program has been deleted",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Выявлен недействительный блок программы, программа удалена",
			it="Trovato blocco di programmazione non valido, il programma è stato eliminato",
			jp="Invalid program block found, program has been deleted"},
			new langitem { _i=272,
			fr="Autorise le déplacement de l'objet en mode player",
			en="Allow the move of the system in player mode",
			cn="",
			sp="",
			cr="",
			cl="",
			pt="",
			ru="Разрешить системе перейти в режим воспроизведения",
			it="",
			jp="Allow the move of the system in player mode"},
			new langitem { _i=273,
			fr="Définir la vitesse",
			en="Set speed",
			cn="",
			sp="",
			cr="",
			cl="",
			pt="",
			ru="Установить показатели скорости",
			it="",
			jp="Set speed"},
			new langitem { _i=274,
			fr="Capteur de température",
			en="Temperature sensor",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Температурный датчик",
			it="",
			jp="Temperature sensor"},
			new langitem { _i=275,
			fr="Capteur d'humidité",
			en="Humidity sensor",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Датчик влажности",
			it="",
			jp="Humidity sensor"},
			new langitem { _i=276,
			fr="Fonctionner sans serveur",
			en="Run without server",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Запустить без сервера",
			it="",
			jp="Run without server"},
			new langitem { _i=277,
			fr="Défini l'accélérateur",
			en="Set trhottle",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Установить тормоза",
			it="",
			jp="Set trhottle"},
			new langitem { _i=278,
			fr="Défini la position du volant entre -1 (gauche) et 1 (droite)",
			en="Set the steering wheel between -1 (left) and 1 (right)",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Установить руль управления в значениях от -1 (слева) до 1 (справа)",
			it="",
			jp="Set the steering wheel between -1 (left) and 1 (right)"},
			new langitem { _i=279,
			fr="Défini le freinage",
			en="Set the brake",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Установить тормоза",
			it="",
			jp="Set the brake"},
			new langitem { _i=280,
			fr="Vitesse en Km/h",
			en="Speed in Km/h",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Скорость в км/ч",
			it="",
			jp="Speed in Km/h"},
			new langitem { _i=281,
			fr="Défini le rapport (-1=marche arrière, 0=marche avant)",
			en="Set the gear (between -1=reverse, 0=forward)",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Установить трансмиссию (между -1 = задний ход, 0 = ход вперед)",
			it="",
			jp="Set the gear (between -1=reverse, 0=forward)"},
			new langitem { _i=282,
			fr="Rapport",
			en="Gear",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Трансмиссия",
			it="",
			jp="Gear"},
			new langitem { _i=283,
			fr="Cet objet doit avoir un ascendant brique Lego ev4",
			en="This object must have an ascending ev4 Lego brick",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="У этого объекта должен быть восходящий кубик Лего ev4 ",
			it="",
			jp="This object must have an ascending ev4 Lego brick"},
			new langitem { _i=284,
			fr="Cet objet doit avoir un ascendant brique Lego ev3",
			en="This object must have an ascending ev3 Lego brick",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="У этого объекта должен быть восходящий кубик Лего ev3 ",
			it="",
			jp="This object must have an ascending ev3 Lego brick"},
			new langitem { _i=285,
			fr="Valeur capteur de distance",
			en="Distance sensor value",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Значение датчика расстояния",
			it="Valore del sensore di distanza",
			jp="Distance sensor value"},
			new langitem { _i=286,
			fr="Définir led capteur de distance",
			en="Set distance sensor led",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Установить светодиодный датчик расстояния",
			it="",
			jp="Set distance sensor led"},
			new langitem { _i=287,
			fr="{V[TOUT;DROITE;GAUCHE;BAS DROITE;BAS GAUCHE;HAUT DROITE;HAUT GAUCHE]:TOUT} à {V[ETEINT;ALLUME]:ALLUME}",
			en="{V[ALL;RIGHT;LEFT;BOTTOM RIGHT;BOTTOM LEFT;TOP RIGHT;TOP LEFT]:ALL} to {V[OFF;ON]:ON}",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="{V[ALL;RIGHT;LEFT;BOTTOM RIGHT;BOTTOM LEFT;TOP RIGHT;TOP LEFT]:ALL} в {V[OFF;ON]:ON} ({V[ВЕЗДЕ;ПРАВО;ЛЕВО;НИЖНИЙ ПРАВЫЙ УГОЛ;НИЖНИЙ ЛЕВЫЙ УГОЛ;ВЕРХНИЙ ПРАВЫЙ УГОЛ;ВЕРХНИЙ ЛЕВЫЙ УГОЛ]:ВЕЗДЕ} в {V[OFF;ON]:ON} ({V[ВЫКЛЮЧИТЬ;ВКЛЮЧИТЬ]:ВКЛЮЧИТЬ})",
			it="",
			jp="{V[ALL;RIGHT;LEFT;BOTTOM RIGHT;BOTTOM LEFT;TOP RIGHT;TOP LEFT]:ALL} to {V[OFF;ON]:ON}"},
			new langitem { _i=288,
			fr="Affiche",
			en="Display",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Дисплей",
			it="",
			jp="Display"},
			new langitem { _i=289,
			fr="Valeur capteur tactile",
			en="Touch sensor value",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="Коснуться значения датчика",
			it="",
			jp="Touch sensor value"},			new langitem { _i=290,
			fr="Défini la position en cm",
			en="Set position (cm)", 
			cn="调整位置 (cm)", 
			sp="",
			cl="",
			cr="",
			pt="Defina a posição em cm", 
			ru="Определите положение в см", 
			it="Imposta la posizione in cm", 
			jp="Set position (cm)"},
			new langitem { _i=291,
			fr="Chargement d'une simulation",
			en="Load a simulation", 
			cn="", 
			sp="",
			cr="",
			cl="",
			pt="",
			ru="",
			it="",
			jp=""},
			new langitem { _i=292,
			fr="Export d'un programme pour Micropython",
			en="Export a program for Micropython",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="Exportar um programa para Micropython ", 
			ru="Экспортировать программу для Micropython", 
			it="Esporta il programma per Micropython", 
			jp="Export a program for Micropython"},
			new langitem { _i=293,
			fr="Le programme a été généré et placé dans le presse papier. Coller le programme dans la zone d'édition Python d'UI flow",
			en="The program has been be generated and copied to the clipboard. Paste it in a Python edition area of UI flow",
			cn="",
			sp="",
			cl="",
			cr="",
			pt="",
			ru="",
			it="",
			jp=""},
	   new langitem { _i=10000,
	   		fr="Evènements#6#00bfff\r\n"+
	   			"Contrôle#7#19abff\r\n"+
	   			"Opérateurs#8#59c059\r\n"+
	   			"Mise au point#200#808080\r\n"+
	   			"Communication#201#8080a0",  
	   		en="Events#6#00bfff\r\n"+
	   			"Control#7#19abff\r\n"+
	   			"Operators#8#59c059\r\n"+
	   			"Debug#200#808080\r\n"+
	   			"Communication#201#8080a0",
	   		cn="事件#6#00bfff\r\n"+
	   			"控制#7#19abff\r\n"+
	   			"操作符#8#59c059\r\n"+
	   			"调试#200#808080\r\n"+
	   			"Communication#201#8080a0",
	   		sp="Eventos#6#00bfff\r\n"+
	   			"Controlar#7#19abff\r\n"+
	   			"Operadores#8#59c059\r\n"+
	   			"Depurar#200#808080\r\n"+
	   			"Communication#201#8080a0",
	   		cr="Događaji#6#00bfff\r\n"+
	   			"Upravljanje#7#19abff\r\n"+
	   			"Operatori#8#59c059\r\n"+
	   			"Prikaži#200#808080\r\n"+
	   			"Communication#201#8080a0",
	   		cl=" Esdeveniments#6#00bfff\r\n"+
	   			"controlar#7#19abff\r\n"+
	   			"Operadors#8#59c059\r\n"+
	   			"Depurar#200#808080\r\n"+
	   			"Communication#201#8080a0",
	   		pt="Eventos#6#00bfff\r\n"+
	   			"Controlo#7#19abff\r\n"+
	   			"Operadores#8#59c059\r\n"+
	   			"Debug#200#808080\r\n"+
	   			"Communication#201#8080a0",
	   		it=" Eventi#6#00bfff\r\n"+
	   			"Controllo#7#19abff\r\n"+
	   			"Operatori#8#59c059\r\n"+
	   			"Debug#200#808080\r\n"+
	   			"Comunicazione#201#8080a0",
	   		ru="События#6#00bfff\r\n"+
	   			"Контроль#7#19abff\r\n"+
	   			"Операторы#8#59c059\r\n"+
	   			"Отладка#200#808080\r\n"+
	   			"Коммуникация#201#8080a0",
	   		jp="イベント#6#00bfff\r\n"+
	   			"制御#7#19abff\r\n"+
	   			"演算子#8#59c059\r\n"+
	   			"デバッグ#200#808080\r\n"+
	   			"通信#201#8080a0" },
	   new langitem { _i=10001,
	   		fr="starter#6#6000001#Quand le programme démarre#006080#00bfff\r\n"+
				"starter#6#6000002#Quand la touche {V[espace;haut;bas;droite;gauche;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:espace} est pressée#006080#00bfff\r\n"+
				"starter#6#6000003#Quand la touche {V[espace;haut;bas;droite;gauche;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:espace} est relâchée#006080#00bfff\r\n"+
				"forever#7#7000002#Pour toujours{2:^}#105080#19abff\r\n"+
				"if#7#7000003#Si {B} alors#105080#19abff\r\n"+
				"ifelse#7#7000004#Si {B} alors{2:autrement}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} et {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} ou {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#non {B}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#Valeur aléatoire entre {V:0} et {V:100}#306030#59c059\r\n"+
				"regular#7#7000001#Attendre {V:1} secondes#105080#19abff\r\n"+
				"regular#7#7000005#Attendre jusqu'à {B}#105080#19abff\r\n"+
				"loop#7#7000006#répéter jusqu'à {B}{2:^}#105080#19abff\r\n"+
				"loop#7#7000007#Répéter {V} fois{2:^}#105080#19abff\r\n"+
				"regular#200#fff0001#Ouvrir la console#404040#808080\r\n"+
				"regular#200#fff0002#Fermer le console#404040#808080\r\n"+
				"regular#200#fff0003#Afficher {V}#404040#808080\r\n"+
				"value#200#fff0004#Valeur de {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X}#202020#c0c0c0\r\n"+
				"regular#201#fff0020#Envoyer {V} vers {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Nombre de messages reçus de {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Donnée reçue de {V[$syslist$]}#404080#8080a0",
			en="starter#6#6000001#When starts up#006080#00bfff\r\n"+
				"starter#6#6000002#When {V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} key is pressed#006080#00bfff\r\n"+
				"starter#6#6000003#When {V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} key is released#006080#00bfff\r\n"+
				"forever#7#7000002#Forever{2:^}#105080#19abff\r\n"+
				"if#7#7000003#If {B} then#105080#19abff\r\n"+
				"ifelse#7#7000004#If {B} then{2:else}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} and {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} or {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#not {B}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#Random value between {V:0} and {V:100}#306030#59c059\r\n"+
				"regular#7#7000001#Wait {V:1} seconds#105080#19abff\r\n"+
				"regular#7#7000005#Wait until {B}#105080#19abff\r\n"+
				"loop#7#7000006#Repeat until {B}{2:^}#105080#19abff\r\n"+
				"loop#7#7000007#Repeat {V} times{2:^}#105080#19abff\r\n"+
				"regular#200#fff0001#Open console#404040#808080\r\n"+
				"regular#200#fff0002#Close console#404040#808080\r\n"+
				"regular#200#fff0003#Print {V}#404040#808080\r\n"+
				"value#200#fff0004#Value of {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X}#202020#c0c0c0\r\n"+
				"regular#201#fff0020#Send {V} to {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Number of received messages from {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Data received from {V[$syslist$]}#404080#8080a0",
			cn="starter#6#6000001#当启动时#006080#00bfff\r\n"+
				"starter#6#6000002#当 {V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} 键被按下时#006080#00bfff\r\n"+
				"starter#6#6000003#当 {V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} 键松开时#006080#00bfff\r\n"+
				"forever#7#7000002#永久{2:^}#105080#19abff\r\n"+
				"if#7#7000003#If {B} then#105080#19abff\r\n"+
				"ifelse#7#7000004#If {B} then{2:else}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} and {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} or {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#not {B}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#随机值介于 {V:0} 到 {V:100} 之间#306030#59c059\r\n"+
				"regular#7#7000001#等待 {V:1} 秒#105080#19abff\r\n"+
				"regular#7#7000005#等待 直到 {B}#105080#19abff\r\n"+
				"loop#7#7000006#重复直到 {B}{2:^}#105080#19abff\r\n"+
				"loop#7#7000007#重复 {V}（按次数）{2:^}#105080#19abff\r\n"+
				"regular#200#fff0001#打开控制台#404040#808080\r\n"+
				"regular#200#fff0002#关必控制台#404040#808080\r\n"+
				"regular#200#fff0003#打印 {V}#404040#808080\r\n"+
				"value#200#fff0004#Value of {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X}#202020#c0c0c0\r\n"+
				"regular#201#fff0020#Send {V} to {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Number of received messages from {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Data received from {V[$syslist$]}#404080#8080a0",
			sp="starter#6#6000001#al iniciar#006080#00bfff\r\n"+
				"starter#6#6000002#al presionar tecla {V[espacio;flecha arriba;flecha abajo;flecha derecha;flecha izquierda;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:espacio}#006080#00bfff\r\n"+
				"starter#6#6000003#al liberar la tecla {V[espacio;flecha arriba;flecha abajo;flecha derecha;flecha izquierda;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:espacio}#006080#00bfff\r\n"+
				"forever#7#7000002#por siempre{2:^}#105080#19abff\r\n"+
				"if#7#7000003#si {B} entonces#105080#19abff\r\n"+
				"ifelse#7#7000004#si {B} entonces{2:si no}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} y {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} o {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#no {B}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#número aleatorio entre {V:0} y {V:100}#306030#59c059\r\n"+
				"regular#7#7000001#esperar {V:1} segundos#105080#19abff\r\n"+
				"regular#7#7000005#esperar hasta que {B}#105080#19abff\r\n"+
				"loop#7#7000006#repetir hasta que {B}{2:^}#105080#19abff\r\n"+
				"loop#7#7000007#repetir {V} veces{2:^}#105080#19abff\r\n"+
				"regular#200#fff0001#abrir consola#404040#808080\r\n"+
				"regular#200#fff0002#cerrar consola#404040#808080\r\n"+
				"regular#200#fff0003#Imprimir {V}#404040#808080\r\n"+
				"value#200#fff0004#Value of {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X}#202020#c0c0c0\r\n"+
				"regular#201#fff0020#Send {V} to {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Number of received messages from {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Data received from {V[$syslist$]}#404080#8080a0",
			cr="starter#6#6000001#Kada se pokrene#006080#00bfff\r\n"+
				"starter#6#6000002#Kada {V[razmak;gore;dolje;desno;lijevo;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:razmak} tipka je pritisnuta#006080#00bfff\r\n"+
				"starter#6#6000003#Kada {V[razmak;gore;dolje;desno;lijevo;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:razmak} tipka je otpuštena#006080#00bfff\r\n"+
				"forever#7#7000002#Stalno ponavljaj{2:^}#105080#19abff\r\n"+
				"if#7#7000003#Ako {B} onda#105080#19abff\r\n"+
				"ifelse#7#7000004#Ako {B} onda{2:inače}   #105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} i {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} ili {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#nije {B}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#Slučajan broj između {V:0} i {V:100}#306030#59c059\r\n"+
				"regular#7#7000001#Čekaj {V:1} sekundi#105080#19abff\r\n"+
				"regular#7#7000005#Čekaj dok nije {B}#105080#19abff\r\n"+
				"loop#7#7000006#Ponavljaj dok nije {B}{2:^}#105080#19abff\r\n"+
				"loop#7#7000007#Ponovi {V} puta{2:^}#105080#19abff\r\n"+
				"regular#200#fff0001#Otvori konzolu#404040#808080\r\n"+
				"regular#200#fff0002#Zatvori konzolu#404040#808080\r\n"+
				"regular#200#fff0003#Prikaži {V}#404040#808080\r\n"+
				"value#200#fff0004#Value of {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X}#202020#c0c0c0\r\n"+
				"regular#201#fff0020#Send {V} to {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Number of received messages from {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Data received from {V[$syslist$]}#404080#8080a0",
			cl="starter#6#6000001#A l'iniciar#006080#00bfff\r\n"+
				"starter#6#6000002#Al pressionar tecla {V[espai;fletxa amunt;fletxa avall;fletxa dreta;fletxa esquerra;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;i;z;0;1;2;3;4;5;6;7;8;9]:Espai}#006080#00bfff\r\n"+
				"starter#6#6000003#A l'alliberar la tecla {V[espai;fletxa amunt;fletxa avall;fletxa dreta;fletxa esquerra; a;b;c;d;i;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;i;z;0;1;2;3;4;5;6;7;8;9]:Espai}#006080#00bfff\r\n"+
				"forever#7#7000002#Per sempre {2:^}#105080#19abff\r\n"+
				"if#7#7000003#Si {B} llavors#105080#19abff\r\n"+
				"ifelse#7#7000004#Si {B} llavors{2: si no}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} i {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} o {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#No {B}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#Nombre aleatori entre {V:0} i {V:100}#306030#59c059\r\n"+
				"regular#7#7000001#Esperar {V:1} segons#105080#19abff\r\n"+
				"regular#7#7000005#Esperar fins que {B}#105080#19abff\r\n"+
				"loop#7#7000006#Repetir fins que {B}{2: ^}#105080#19abff\r\n"+
				"loop#7#7000007#Repetir {V} vegades{2: ^}#105080#19abff\r\n"+
				"regular#200#fff0001#Obrir consola#404040#808080\r\n"+
				"regular#200#fff0002#Tancar consola#404040#808080\r\n"+
				"regular#200#fff0003#Imprimir {V}#404040#808080\r\n"+
				"value#200#fff0004#Value of {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X}#202020#c0c0c0\r\n"+
				"regular#201#fff0020#Send {V} to {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Number of received messages from {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Data received from {V[$syslist$]}#404080#8080a0",
			pt="starter#6#6000001#Quando arranca#006080#00bfff\r\n"+
				"starter#6#6000002#Quando tecla {V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} é premida#006080#00bfff\r\n"+
				"starter#6#6000003#Quando tecla {V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} é libertada#006080#00bfff\r\n"+
				"forever#7#7000002#Para sempre{2:^}#105080#19abff\r\n"+
				"if#7#7000003#Se {B} então#105080#19abff\r\n"+
				"ifelse#7#7000004#Se {B} então{2:else}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} e {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} ou {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#é falso que {B}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#Valor aleatório entre {V:0} e {V:100}#306030#59c059\r\n"+
				"regular#7#7000001#Esperar {V:1} segundos#105080#19abff\r\n"+
				"regular#7#7000005#Esperar até {B}#105080#19abff\r\n"+
				"loop#7#7000006#Repetir até {B}{2:^}#105080#19abff\r\n"+
				"loop#7#7000007#Repetir {V} vezes{2:^}#105080#19abff\r\n"+
				"regular#200#fff0001#Abrir consola#404040#808080\r\n"+
				"regular#200#fff0002#Fechar consola#404040#808080\r\n"+
				"regular#200#fff0003#Mostrar {V}#404040#808080\r\n"+
				"value#200#fff0004#Valor de {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X} #202020#c0c0c0\r\n"+
				"regular#201#fff0020#Send {V} to {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Number of received messages from {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Data received from {V[$syslist$]}#404080#8080a0",
			it="starter#6#6000001#Quando si avvia#006080#00bfff\r\n"+
				"starter#6#6000002#Quando il tasto {V[spazio;sù;giù;destra;sinistra;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:spazio} viene premuto#006080#00bfff\r\n"+
				"starter#6#6000003#Quando il tasto {V[spazio;sù;giù;destra;sinistra;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:spazio} viene premuto#006080#00bfff\r\n"+
				"forever#7#7000002#Per sempre{2:^}#105080#19abff\r\n"+
				"if#7#7000003#Se {B} allora#105080#19abff\r\n"+
				"ifelse#7#7000004#Se {B} allora{2:altrimenti}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} e {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} o {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#non {B}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#Valore casuale compreso tra {V:0} e {V:100}#306030#59c059\r\n"+
				"regular#7#7000001#Attendi {V:1} secondi#105080#19abff\r\n"+
				"regular#7#7000005#Attendi fino a {B}#105080#19abff\r\n"+
				"loop#7#7000006#Ripeti fino a {B}{2:^}#105080#19abff\r\n"+
				"loop#7#7000007#Repeti {V} volte{2:^}#105080#19abff\r\n"+
				"regular#200#fff0001#Apri console#404040#808080\r\n"+
				"regular#200#fff0002#Chiudi console#404040#808080\r\n"+
				"regular#200#fff0003#Visualizza {V}#404040#808080\r\n"+
				"value#200#fff0004#Valore di {V[Posizione X;Posizione Y;Posizione Z;Posizione X;Posizione Y;Posizione Z]:Posizione X}#202020#c0c0c0\r\n"+
				"regular#201#fff0020#Inviare {V} a {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Numero di messaggi ricevuti da {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Dati ricevuti da {V[$syslist$]}#404080#8080a0",
		    ru="starter#6#6000001#При запуске#006080#00bfff\r\n"+
			 	"starter#6#6000002#Когда клавиша нажата {V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} ({V[пробел;вверх;вниз;направо;налево;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:пробел})#006080#00bfff\r\n"+
				"starter#6#6000003#Когда клавиша отжата {V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} ({V[пробел;вверх;вниз;направо;налево;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:пробел}#006080#00bfff\r\n"+
				"forever#7#7000002#Навсегда{2:^}#105080#19abff\r\n"+
				"if#7#7000003#Если {B} тогда#105080#19abff\r\n"+
				"ifelse#7#7000004#Если {B} тогда{2:else}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} и {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} или {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#не {B}#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#Случайное значение между {V:0} и {V:100}#306030#59c059\r\n"+
				"regular#7#7000001#Ожидать {V:1} секунд#105080#19abff\r\n"+
				"regular#7#7000005#Ожидать до  {B}#105080#19abff\r\n"+
				"loop#7#7000006#Повторять до {B}{2:^}#105080#19abff\r\n"+
				"loop#7#7000007#Повторять {V} раз{2:^}#105080#19abff\r\n"+
				"regular#200#fff0001#Открыть консоль#404040#808080\r\n"+
				"regular#200#fff0002#Закрыть консоль#404040#808080\r\n"+
				"regular#200#fff0003#Распечатать {V}#404040#808080\r\n"+
				"value#200#fff0004#Значение {V[Position X;Position Y;Position Z;Rotation X;Rotation Y;Rotation Z]:Position X} ({V[Позиция X;Позиция  Y;Позиция Z;Вращение X;Вращение Y;Вращение Z]:Позиция X})#202020#c0c0c0\r\n"+
				"regular#201#fff0020#Отправить {V} в {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0021#Количество сообщений, полученных от {V[$syslist$]}#404080#8080a0\r\n"+
				"value#201#fff0022#Сведения, полученные от {V[$syslist$]}#404080#8080a0",
		    jp="starter#6#6000001#このスプライトが押されたとき#006080#00bfff\r\n" +
		    	"starter#6#6000002#{V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} キーが押されたとき#006080#00bfff\r\n"+
				"starter#6#6000003#{V[space;up;down;right;left;a;b;c;d;e;f;g;h;i;j;k;l;m;n;o;p;q;r;s;t;u;v;w;x;y;z;0;1;2;3;4;5;6;7;8;9]:space} キーをはなしたとき#006080#00bfff\r\n"+
				"forever#7#7000002#ずっと{2:^}#105080#19abff\r\n"+
				"if#7#7000003#もし {B} なら#105080#19abff\r\n"+
				"ifelse#7#7000004#もし {B} なら{2:else}#105080#19abff\r\n"+
				"bvalue#8#8000006#{V} < {V}#306030#59c059\r\n"+
				"bvalue#8#8000007#{V} = {V}#306030#59c059\r\n"+
				"bvalue#8#8000008#{V} > {V}#306030#59c059\r\n"+
				"bvalue#8#8000009#{B} かつ {B}#306030#59c059\r\n"+
				"bvalue#8#800000a#{B} また {B}#306030#59c059\r\n"+
				"bvalue#8#800000b#{B} ではない#306030#59c059\r\n"+
				"value#8#8000002#{V} + {V}#306030#59c059\r\n"+
				"value#8#8000003#{V} - {V}#306030#59c059\r\n"+
				"value#8#8000004#{V} * {V}#306030#59c059\r\n"+
				"value#8#8000005#{V} / {V}#306030#59c059\r\n"+
				"value#8#800000c#{V:0} から {V:100} 乱数#306030#59c059\r\n"+
				"regular#7#7000001#{V:1} 秒待つ#105080#19abff\r\n"+
				"regular#7#7000005#{B}   まで待つ#105080#19abff\r\n"+
				"loop#7#7000006#{B}{2:^}まで繰り返す#105080#19abff\r\n"+
				"loop#7#7000007#{V}{2:^}回繰り返す#105080#19abff\r\n"+
				"regular#200#fff0001#Open console#404040#808080\r\n"+
				"regular#200#fff0002#Close console#404040#808080\r\n"+
				"regular#200#fff0003#Print {V}#404040#808080\r\n"+
				"value#200#fff0004#{V[X座標;Y座標;Z座標;X軸回転;Y軸回転;Z軸回転]:X座標}の値#202020#c0c0c0\r\n"+
				"regular#201#fff0020#{V} に {V[$syslist$]}を送る#404080#8080a0\r\n"+
				"value#201#fff0021#{V[$syslist$]}からの受信メッセージの数#404080#8080a0\r\n"+
				"value#201#fff0022#{V[$syslist$]}からデータ受信#404080#8080a0" },
	   new langitem { _i=10002, 
	   		fr="mBot#2#ff6699", 
	   		en="mBot#2#ff6699", 
	   		cn="mBot#2#ff6699", 
	   		sp="mBot#2#ff6699",
	   		cr="mBot#2#ff6699",
	   		cl="mBot#2#ff6699",
	   		pt="mBot #2#ff6699",
	   		ru="mBot#2#ff6699",
	   		it="mBot#2#ff6699",
	   		jp="mBot#2#ff6699" },
	   new langitem { _i=10003, 
			fr="regular#2#e000008#Mot. droit {V:100}% et Mot. gauche {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Led droite R{V:100}% V{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#Led gauche R{V:100}% V{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#Capteur de ligne droit#706025#e6bf4c\r\n"+
				"bvalue#2#e000002#Capteur de ligne gauche#706025#e6bf4c\r\n"+
				"value#2#e000000#Distance capteur us en cm#706025#e6bf4c" ,
			en="regular#2#e000008#Right mot. {V:100}% and Left. mot. {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Right led R{V:100}% G{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#Left led R{V:100}% G{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#Right line sensor#706025#e6bf4c\r\n"+
				"bvalue#2#e000002#Left line sensor#706025#e6bf4c\r\n"+
				"value#2#e000000#Us sensor distance in cm#706025#e6bf4c" ,
			cn="regular#2#e000008#右侧电机. {V:100}% & 左侧电机. {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#右侧指示灯 红{V:100}% 绿{V:0}% 蓝{V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#左侧指示灯 红{V:100}% 绿{V:0}% 蓝{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#左侧边线传感器#706025#e6bf4c\r\n"+
				"bvalue#2#e000002#右侧边线传感器#706025#e6bf4c\r\n"+
				"value#2#e000000#距离传感器（检测单位为厘米）#706025#e6bf4c" ,
		    sp="regular#2#e000008#motor derecha {V:100}% y motor izquierda{V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Led derecha R {V:100}% G {V:0}% B {V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#Led izquierda R {V:100}% G {V:0}% B {V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#Sensor de línea derecha#706025#e6bf4c\r\n"+
				"bvalue#2#e000002#Sensor de línea izquierda#706025#e6bf4c\r\n"+
				"value#2#e000000#Distancia del sensor de ultasonidos. En cm#706025#e6bf4c" ,
		    cr="regular#2#e000008#Desni motor {V:100}% i lijevi motor {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Desna LED C{V:100}% Z{V:0}% P{V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#Lijeva LED C{V:100}% Z{V:0}% P{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#Desni senzor linije#706025#e6bf4c\r\n"+
				"bvalue#2#e000002#Lijevi senzor linije#706025#e6bf4c\r\n"+
				"value#2#e000000#US senzor udaljenosti u cm#706025#e6bf4c",
		    cl="regular#2#e000008#motor dreta {V:100}% i motor esquerra {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Led dreta R {V:100}% G {V:0}% B {V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#Led esquerra R {V:100}% G {V:0}% B {V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#Sensor de línia dreta#706025#e6bf4c\r\n"+
				"bvalue#2#e000002#Sensor de línia esquerra#706025#e6bf4c\r\n"+
				"value#2#e000000#Distància de el sensor de ultasonidos. En cm#706025#e6bf4c",
			pt="regular#2#e000008#Motor dto. {V:100}% e Motor esq. {V:100}% #f06080#f0bfff\r\n"+
				"regular#2#e000009#Led dto. R{V:100}% G{V:0}% B{V:0}% #f06080#f0bfff\r\n"+
				"regular#2#e00000a#Led esq. R{V:100}% G{V:0}% B{V:0}% #f06080#f0bfff\r\n"+
				"bvalue#2#e000001#Sensor de linha direito #706025#e6bf4c\r\n"+
				"bvalue#2#e000002#Sensor de linha esquerdo #706025#e6bf4c\r\n"+
				"value#2#e000000#Sensor de distância Us em cm #706025#e6bf4c",
			it="regular#2#e000008#Mot. destro {V:100}% e Mot. sinistro {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Led destro R{V:100}% G{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#Led sinistro R{V:100}% G{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#Sensore di linea destro#706025#e6bf4c\r\n"+
				"bvalue#2#e000002#Sensore di linea sinistro#706025#e6bf4c\r\n"+
				"value#2#e000000#Sensore di distanza in cm#706025#e6bf4c" ,
			ru="regular#2#e000008#Правый мотор {V:100}% и левый мотор {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Правая светодиодная лампа К{V:100}% З{V:0}% С{V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#Левая светодиодная лампа К{V:100}% З{V:0}% С{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#Правый датчик линии #706025#e6bf4c\r\n"+
				"bvalue#2#e000002#Левый датчик линии #706025#e6bf4c\r\n"+
				"value#2#e000000#Использовать датчик расстояния в см#706025#e6bf4c",
			jp="regular#2#e000008#右モーター {V:100}% and 左モーター {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#右 LED 赤{V:100}% 緑{V:0}% 黒{V:0}%#f06080#f0bfff\r\n"+
				"regular#2#e00000a#左 LED 赤{V:100}% 緑{V:0}% 黒{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000001#右ラインセンサー#706025#e6bf4c\r\n"+
				"bvalue#2#e000002#左ラインセンサー#706025#e6bf4c\r\n"+
				"value#2#e000000#Us sensor distance in cm#706025#e6bf4c"},
		new langitem { _i=10004,
			fr="Tello#2#ff6699",
			en="Tello#2#ff6699",
			cn="Tello#2#ff6699",
			sp="Tello#2#ff6699",
			cr="Tello#2#ff6699",
			cl="Tello#2#ff6699",
			pt="Tello #2#ff6699",
		    ru="Телло#2#ff6699",
			it="Tello#2#ff6699",
			jp="Tello#2#ff6699" },
		new langitem { _i=10005,
			fr="regular#2#e000000#Décoller#000000#101010\r\n"+
				"regular#2#e000001#Atterrir#000000#101010\r\n"+
				"regular#2#e000003#Monter {V:50}cm#000000#101010\r\n"+
				"regular#2#e000004#Descendre {V:50}cm#000000#101010\r\n"+
				"regular#2#e000005#Aller à gauche {V:50}cm#000000#101010\r\n"+
				"regular#2#e000006#Aller à droite {V:50}cm#000000#101010\r\n"+
				"regular#2#e000007#Avancer {V:50}cm#000000#101010\r\n"+
				"regular#2#e000008#Reculer {V:50}cm#000000#101010\r\n"+
				"regular#2#e000009#Tourner {V:90}degrés sens horaire#000000#101010\r\n"+
				"regular#2#e00000a#Tourner {V:90}degrés sens anti horaire#000000#101010\r\n"+
				"regular#2#e00000b#Aller vers le the mission pad x{V:50}cm y{V:50}cm z{V:50}cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Valeur de {V[Position X;Position Y;Position Z;Rotation;Vitesse X;Vitesse Y;Vitesse Z;Vitesse rotation]:Position Y}#202020#c0c0c0",
			en="regular#2#e000000#Take off#000000#101010\r\n"+
				"regular#2#e000001#Land#000000#101010\r\n"+
				"regular#2#e000003#Fly up {V:50}cm#000000#101010\r\n"+
				"regular#2#e000004#Fly down {V:50}cm#000000#101010\r\n"+
				"regular#2#e000005#Fly left {V:50}cm#000000#101010\r\n"+
				"regular#2#e000006#Fly right {V:50}cm#000000#101010\r\n"+
				"regular#2#e000007#Fly forward {V:50}cm#000000#101010\r\n"+
				"regular#2#e000008#Fly backward {V:50}cm#000000#101010\r\n"+
				"regular#2#e000009#Rotate {V:90}degree clockwise#000000#101010\r\n"+
				"regular#2#e00000a#Rotate {V:90}degree counter clockwise#000000#101010\r\n"+
				"regular#2#e00000b#Fly to the mission pad x{V:50}cm y{V:50}cm z{V:50}cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Value of {V[Position X;Position Y;Position Z;Rotation;Speed X;Speed Y;Speed Z;Rotation speed]:Position Y}#202020#c0c0c0",
			cn="regular#2#e000000#起飞#000000#101010\r\n"+
				"regular#2#e000001#着陆#000000#101010\r\n"+
				"regular#2#e000003#向上飞行 {V:50}cm#000000#101010\r\n"+
				"regular#2#e000004#向下飞行 {V:50}cm#000000#101010\r\n"+
				"regular#2#e000005#向左飞行 {V:50}cm#000000#101010\r\n"+
				"regular#2#e000006#向右飞行 {V:50}cm#000000#101010\r\n"+
				"regular#2#e000007#向前飞行 {V:50}cm#000000#101010\r\n"+
				"regular#2#e000008#向后飞行 {V:50}cm#000000#101010\r\n"+
				"regular#2#e000009#顺时针旋转 {V:90}#000000#101010\r\n"+
				"regular#2#e00000a#逆时针旋转 {V:90}#000000#101010\r\n"+
				"regular#2#e00000b#飞行到任务点 x{V:50}cm y{V:50}cm z{V:50}cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Value of {V[Position X;Position Y;Position Z;Rotation;Speed X;Speed Y;Speed Z;Rotation speed]:Position Y}#202020#c0c0c0",
			sp="regular#2#e000000#Despegar#000000#101010\r\n"+
				"regular#2#e000001#Tierra#000000#101010\r\n"+
				"regular#2#e000003#Volar hacia arriba {V:50} cm#000000#101010\r\n"+
				"regular#2#e000004#Volar hacia abajo {V:50} cm#000000#101010\r\n"+
				"regular#2#e000005#Volar a la izquierda {V:50} cm#000000#101010\r\n"+
				"regular#2#e000006#Volar a la derecha {V:50} cm#000000#101010\r\n"+
				"regular#2#e000007#Volar hacia adelante {V:50} cm#000000#101010\r\n"+
				"regular#2#e000008#Volar hacia atrás {V:50} cm#000000#101010\r\n"+
				"regular#2#e000009#Girar {V:90} grados en sentido horario#000000#101010\r\n"+
				"regular#2#e00000a#Gire {V:90} grados en sentido antihorario#000000#101010\r\n"+
				"regular#2#e00000b#Vuela a la plataforma de la misión x {V:50} cm y {V:50} cm z {V:50} cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Value of {V[Position X;Position Y;Position Z;Rotation;Speed X;Speed Y;Speed Z;Rotation speed]:Position Y}#202020#c0c0c0",
			cr="regular#2#e000000#Poleti#000000#101010\r\n"+
				"regular#2#e000001#Sleti#000000#101010\r\n"+
				"regular#2#e000003#Leti gore {V:50}cm#000000#101010\r\n"+
				"regular#2#e000004#Leti dolje {V:50}cm#000000#101010\r\n"+
				"regular#2#e000005#Leti lijevo {V:50}cm#000000#101010\r\n"+
				"regular#2#e000006#Leti desno {V:50}cm#000000#101010\r\n"+
				"regular#2#e000007#Leti naprijed {V:50}cm#000000#101010\r\n"+
				"regular#2#e000008#Leti unatrag {V:50}cm#000000#101010\r\n"+
				"regular#2#e000009#Rotiraj se {V:90}stupnjeva u smjeru kazaljke na satu#000000#101010\r\n"+
				"regular#2#e00000a#Rotiraj se {V:90}stupnjeva u smjeru suprotnom od kazaljke na satu#000000#101010\r\n"+
				"regular#2#e00000b#Leti do misije x{V:50}cm y{V:50}cm z{V:50}cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Value of {V[Position X;Position Y;Position Z;Rotation;Speed X;Speed Y;Speed Z;Rotation speed]:Position Y}#202020#c0c0c0",
			cl="regular#2#e000000#Enlairar#000000#101010\r\n"+
				"regular#2#e000001#Terra#000000#101010\r\n"+
				"regular#2#e000003#Volar cap amunt {V:50} cm#000000#101010\r\n"+
				"regular#2#e000004#Volar cap avall {V:50} cm#000000#101010\r\n"+
				"regular#2#e000005#Volar a l'esquerra {V:50} cm#000000#101010\r\n"+
				"regular#2#e000006#Volar a la dreta {V:50} cm#000000#101010\r\n"+
				"regular#2#e000007#Volar cap endavant {V:50} cm#000000#101010\r\n"+
				"regular#2#e000008#Volar cap enrere {V:50} cm#000000#101010\r\n"+
				"regular#2#e000009#Girar {V:90} graus en sentit horari#000000#101010\r\n"+
				"regular#2#e00000a#Gireu {V:90} graus en sentit antihorari#000000#101010\r\n"+
				"regular#2#e00000b#Vola a la plataforma de la missió x {V:50} cm i {V:50} cm z {V:50} cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Value of {V[Position X;Position Y;Position Z;Rotation;Speed X;Speed Y;Speed Z;Rotation speed]:Position Y}#202020#c0c0c0",
			pt="regular#2#e000000#Levantar voo #000000#101010\r\n"+
				"regular#2#e000001#Aterrar #000000#101010\r\n"+
				"regular#2#e000003#Voar para cima {V:50}cm #000000#101010\r\n"+
				"regular#2#e000004#Voar para baixo {V:50}cm #000000#101010\r\n"+
				"regular#2#e000005#Voar para esquerda {V:50}cm #000000#101010\r\n"+
				"regular#2#e000006#Voar para direita {V:50}cm #000000#101010\r\n"+
				"regular#2#e000007#Voar para a frente {V:50}cm #000000#101010\r\n"+
				"regular#2#e000008#Voar para trás {V:50}cm #000000#101010\r\n"+
				"regular#2#e000009#Rodar {V:90}graus sentido horário #000000#101010\r\n"+
				"regular#2#e00000a#Rodar {V:90}graus sentido anti-horário #000000#101010\r\n"+
				"regular#2#e00000b#Voar até à base da missão x{V:50}cm y{V:50}cm z{V:50}cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Valor de {V[Position X;Position Y;Position Z;Rotation;Speed X;Speed Y;Speed Z;Rotation speed]:Position Y} #202020#c0c0c0",
			it="regular#2#e000000#Decollo#000000#101010\r\n"+
				"regular#2#e000001#Atterraggio#000000#101010\r\n"+
				"regular#2#e000003#Vola su {V:50}cm#000000#101010\r\n"+
				"regular#2#e000004#Vola giù {V:50}cm#000000#101010\r\n"+
				"regular#2#e000005#Vola a sinistra {V:50}cm#000000#101010\r\n"+
				"regular#2#e000006#Vola a destra {V:50}cm#000000#101010\r\n"+
				"regular#2#e000007#Vola avanti {V:50}cm#000000#101010\r\n"+
				"regular#2#e000008#Vola indietro {V:50}cm#000000#101010\r\n"+
				"regular#2#e000009#Ruota di {V:90}gradi in senso orario#000000#101010\r\n"+
				"regular#2#e00000a#Ruota di {V:90}gradi in senso antiorario#000000#101010\r\n"+
				"regular#2#e00000b#Vola fino al mission pad x{V:50}cm y{V:50}cm z{V:50}cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Valore di {V[Posizione X;Posizione Y;Posizione Z;Rotazione;Velocità X;Velocità Y;Velocità Z;Velocità di rotazione]:Posizione Y}#202020#c0c0c0",
			ru="regular#2#e000000#Отрыв#000000#101010\r\n"+
				"regular#2#e000001#Приземление#000000#101010\r\n"+
				"regular#2#e000003#Полет вверх {V:50} см#000000#101010\r\n"+
				"regular#2#e000004#Полет вниз {V:50} см#000000#101010\r\n"+
				"regular#2#e000005#Полет налево {V:50} см#000000#101010\r\n"+
				"regular#2#e000006#Полет направо {V:50} см#000000#101010\r\n"+
				"regular#2#e000007#Полет вперед {V:50} см#000000#101010\r\n"+
				"regular#2#e000008#Полет назад {V:50} см#000000#101010\r\n"+
				"regular#2#e000009#Вращение {V:90} градусов по часовой стрелке#000000#101010\r\n"+
				"regular#2#e00000a#Вращение {V:90} градусов против часовой стрелки#000000#101010\r\n"+
				"regular#2#e00000b#Полет на площадку для миссий x{V:50}см y{V:50}см z{V:50}см {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Значение {V[Position X;Position Y;Position Z;Rotation;Speed X;Speed Y;Speed Z;Rotation speed]:Position Y} ( {V[Позиция X;Позиция Y;Позиция Z;Вращение;Скорость X;Скорость Y;Скорость Z;Скорость вращения]:Позиция Y})#202020#c0c0c0",
			jp="regular#2#e000000#Take off#000000#101010\r\n"+
				"regular#2#e000001#Land#000000#101010\r\n"+
				"regular#2#e000003#Fly up {V:50}cm#000000#101010\r\n"+
				"regular#2#e000004#Fly down {V:50}cm#000000#101010\r\n"+
				"regular#2#e000005#Fly left {V:50}cm#000000#101010\r\n"+
				"regular#2#e000006#Fly right {V:50}cm#000000#101010\r\n"+
				"regular#2#e000007#Fly forward {V:50}cm#000000#101010\r\n"+
				"regular#2#e000008#Fly backward {V:50}cm#000000#101010\r\n"+
				"regular#2#e000009#Rotate {V:90}degree clockwise#000000#101010\r\n"+
				"regular#2#e00000a#Rotate {V:90}degree counter clockwise#000000#101010\r\n"+
				"regular#2#e00000b#Fly to the mission pad x{V:50}cm y{V:50}cm z{V:50}cm {V[m-1;m1;m2;m3;m4;m5;m6;m7;m8]:m1}#000000#101010\r\n"+
				"value#2#e00000c#Value of {V[Position X;Position Y;Position Z;Rotation;Speed X;Speed Y;Speed Z;Rotation speed]:Position Y}#202020#c0c0c0"},
		new langitem { _i=10006,
			fr="Anges et démons#2#ff6699",
			en="Angel and Daemon#2#ff6699",
			cn="Angel and Daemon#2#ff6699",
			sp="Ángel y demonio#2#ff6699",
			cr="Anđeli i Demoni#2#ff6699",
			cl="Àngel i demoni#2#ff6699",
			pt="Angel e Daemon #2#ff6699",
		    ru="Ангел или Демон#2#ff6699",
			it="Angeli e Demoni#2#ff6699",
			jp="Angel and Daemon#2#ff6699" },
		new langitem { _i=10007,
		fr="regular#2#e000008#Mot. droit {V:100}% et Mot. gauche {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#Tirer un projectile#f06080#f0bfff\r\n"+
			"value#2#e000006#Distance à un ennemi en cm#f06080#f0bfff\r\n"+
			"value#2#e000005#Distance à autre chose qu'un ennemi en cm#f06080#f0bfff",
		en="regular#2#e000008#Right mot. {V:100}% and Left. mot. {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#Fire a projectile#f06080#f0bfff\r\n"+
			"value#2#e000006#Distance to an enemy in cm#f06080#f0bfff\r\n"+
			"value#2#e000005#Distance to something else than an enemy in cm#f06080#f0bfff",
		cn="regular#2#e000008#右侧电机. {V:100}% & 左侧电机. {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#发射炮弹#f06080#f0bfff\r\n"+
			"value#2#e000006#与敌人的距离（厘米）#f06080#f0bfff\r\n"+
			"value#2#e000005#与敌人以外东西的距离（厘米）#f06080#f0bfff",
		sp="regular#2#e000008#motor derecha {V:100}% y motor izquierda {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#Dispara un proyectil#f06080#f0bfff\r\n"+
			"value#2#e000006#Distancia a un enemigo en cm#f06080#f0bfff\r\n"+
			"value#2#e000005#Distancia a algo más que un enemigo en cm#f06080#f0bfff",
		cr="regular#2#e000008#Desni motor {V:100}% i lijevi motor {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#Ispali projektil#f06080#f0bfff\r\n"+
			"value#2#e000006#Udaljenost od neprijatelja u cm#f06080#f0bfff\r\n"+
			"value#2#e000005#Udaljenost od nečega što nije neprijatelj u cm#f06080#f0bfff",
		cl="regular#2#e000008#motor dreta {V:100}% i motor esquerra {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#Dispara un projectil#f06080#f0bfff\r\n"+
			"value#2#e000006#Distància a un enemic en cm#f06080#f0bfff\r\n"+
			"value#2#e000005#Distància a alguna cosa més que un enemic en cm#f06080#f0bfff",
		pt="regular#2#e000008#Motor dto. {V:100}% e Motor esq. {V:100}% #f06080#f0bfff\r\n"+
			"regular#2#e000007#Disparar um projéctil #f06080#f0bfff\r\n"+
			"value#2#e000006#Distância até ao inimigo em cm #f06080#f0bfff\r\n"+
			"value#2#e000005#Distância até outra coisa que não o inimigo em cm #f06080#f0bfff",
		it="regular#2#e000008#Mot. destro {V:100}% e mot. sinistro {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#Spara un proiettile#f06080#f0bfff\r\n"+
			"value#2#e000006#Distanza di un nemico in cm#f06080#f0bfff\r\n"+
			"value#2#e000005#Distanza da qualcosa diverso da un nemico in cm#f06080#f0bfff",
		ru="regular#2#e000008#Правый мотор {V:100}% и левый мотор {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#Запалить снаряд#f06080#f0bfff\r\n"+
			"value#2#e000006#Расстояние до врага в см#f06080#f0bfff\r\n"+
			"value#2#e000005#Расстояние до какого-либо другого предмета, кроме врага, в см#f06080#f0bfff",
		jp="regular#2#e000008#Right mot. {V:100}% and Left. mot. {V:100}%#f06080#f0bfff\r\n"+
			"regular#2#e000007#Fire a projectile#f06080#f0bfff\r\n"+
			"value#2#e000006#Distance to an enemy in cm#f06080#f0bfff\r\n"+
			"value#2#e000005#Distance to something else than an enemy in cm#f06080#f0bfff"},
		new langitem { _i=10008,
			fr="Codey Rocky#2#ff6699",
			en="Codey Rocky#2#ff6699",
			cn="Codey Rocky#2#ff6699",
			sp="Codey Rocky#2#ff6699",
			cr="Codey Rocky#2#ff6699",
			cl="Codey Rocky#2#ff6699",
			pt="Codey Rocky #2#ff6699",
			it="Codey Rocky#2#ff6699",
		    ru="Коди Роки#2#ff6699",
			jp="Codey Rocky#2#ff6699" },
		new langitem { _i=10009,
			fr="regular#2#e000000#Afficher {V:hello} jusqu'à fait#803350#ff6699\r\n"+
				"regular#2#e000001#Effacer l'écran#803350#ff6699\r\n"+
				"regular#2#e000002#Mettre l'indicateur {V[rouge;vert;bleu]:rouge} à la valeur de couleur {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Avancer;Reculer;Tourner à droite;Tourner à gauche]:Avancer} à la puissance {V:50} %#805020#ff974c\r\n"+
				"regular#2#e000004#Stopper le mouvement#805020#ff974c\r\n"+
				"regular#2#e000005#Roue gauche à la puissance {V:50} % et roue droite à la puissance {V:50} %#805020#ff974c\r\n"+
				"value#2#e000006#intensité lumière réfléchie#706025#e6bf4c\r\n"+
				"value#2#e000007#intensité lumière IR réfléchie#706025#e6bf4c\r\n"+
				"value#2#e000008#valeur de la couleur {V[rouge;verte;bleue]:rouge} détectée#706025#e6bf4c",
			en="regular#2#e000000#Show {V:hello} until done#803350#ff6699\r\n"+
				"regular#2#e000001#Clear screen#803350#ff6699\r\n"+
				"regular#2#e000002#Set the indicator {V[red;green;blue]:red} with color value {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Move forward;Move backward;Turn right;Turn left]:Move forward} at power {V:50} %#805020#ff974c\r\n"+
				"regular#2#e000004#Stop motion#805020#ff974c\r\n"+
				"regular#2#e000005#Left wheel at power {V:50} % and right wheel at power {V:50} %#805020#ff974c\r\n"+
				"value#2#e000006#reflected light intensity#706025#e6bf4c\r\n"+
				"value#2#e000007#reflected infrared light intensity#706025#e6bf4c\r\n"+
				"value#2#e000008#the {V[red;green;blue]:red} color value detected#706025#e6bf4c",
			cn="regular#2#e000000#显示{V:hello} 直到完成#803350#ff6699\r\n"+
				"regular#2#e000001#清除屏幕#803350#ff6699\r\n"+
				"regular#2#e000002#设置颜色指标 {V[红;绿;蓝]:红} 数值格式 {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[向前移动;向后移动;向右转;向左转]:向前移动} at 行走动力 {V:50} %#805020#ff974c\r\n"+
				"regular#2#e000004#停止运动#805020#ff974c\r\n"+
				"regular#2#e000005#左侧轮子功率 {V:50} % & 右侧轮子功率 {V:50} %#805020#ff974c\r\n"+
				"value#2#e000006#反射光的强度#706025#e6bf4c\r\n"+
				"value#2#e000007#反射红外光强度#706025#e6bf4c\r\n"+
				"value#2#e000008#检测到的颜色值 {V[红;绿;蓝]:红}#706025#e6bf4c",
			sp="regular#2#e000000#Mostrar {V:hola} hasta que termine#803350#ff6699\r\n"+
				"regular#2#e000001#Borrar pantalla#803350#ff6699\r\n"+
				"regular#2#e000002#Configure el indicador {V[rojo;verde;azul]:rojo} con valor de color {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Avanzar;Retroceder;Girar a la derecha;Girar a la izquierda]:Avanzar} en la potencia {V:50}%#805020#ff974c\r\n"+
				"regular#2#e000004#Detener el movimiento#805020#ff974c\r\n"+
				"regular#2#e000005#Potencia rueda izquierda {V:50}% y potencia rueda derecha {V:50}%#805020#ff974c\r\n"+
				"value#2#e000006#intensidad de luz reflejada#706025#e6bf4c\r\n"+
				"value#2#e000007#intensidad de luz infrarroja reflejada#706025#e6bf4c\r\n"+
				"value#2#e000008#Valor de color {V[rojo;verde;azul]:rojo} detectado#706025#e6bf4c",
			cr="regular#2#e000000#Prikaži {V:bok} dokle nije gotovo#803350#ff6699\r\n"+
				"regular#2#e000001#Očisti zaslon#803350#ff6699\r\n"+
				"regular#2#e000002#Postavi indikator {V[crvena;zelena;plava]:crvena} s vrijednoću boje {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Kreni naprijed;Kreni unazad;Skreni desno;Skreni lijevo]:Kreni naprijed} snagom {V:50} %#805020#ff974c\r\n"+
				"regular#2#e000004#Zaustavi kretanje#805020#ff974c\r\n"+
				"regular#2#e000005#Lijevi kotač vrti se snagom {V:50} % i desni kotač snagom {V:50} %#805020#ff974c\r\n"+
				"value#2#e000006#jačina odbijene svjetlosti#706025#e6bf4c\r\n"+
				"value#2#e000007#jačina odbijene infracrvene svjetlosti#706025#e6bf4c\r\n"+
				"value#2#e000008#Vrijednost {V[crvene;zelene;plave]:crvene} prepoznate boje#706025#e6bf4c",
			cl="regular#2#e000000#Mostra {V:hola} fins que acabi#803350#ff6699\r\n"+
				"regular#2#e000001#Esborrar pantalla#803350#ff6699\r\n"+
				"regular#2#e000002#Configureu l'indicador {V[vermell;verd;blau]:vermell} amb valor de color {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Avançar;Retrocedir;Girar a la dreta;Gira a l'esquerra]:Avançar} a la potència {V:50}%#805020#ff974c\r\n"+
				"regular#2#e000004#Aturar el moviment#805020#ff974c\r\n"+
				"regular#2#e000005#Potència roda esquerra {V:50}% i potència roda dreta {V:50}%#805020#ff974c\r\n"+
				"value#2#e000006#Intensitat de llum reflectida#706025#e6bf4c\r\n"+
				"value#2#e000007#Intensitat de llum infraroja reflectida#706025#e6bf4c\r\n"+
				"value#2#e000008#Valor de color {V[vermell;verd;blau]:vermell} detectat#706025#e6bf4c",
			pt="regular#2#e000000#Mostrar {V:hello} até completar #803350#ff6699\r\n"+
				"regular#2#e000001#Limpar ecrã #803350#ff6699\r\n"+
				"regular#2#e000002#Definir o indicador {V[red;green;blue]:red} com valor da cor {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Move forward;Move backward;Turn right;Turn left]:Move forward} com potência {V:50} % #805020#ff974c\r\n"+
				"regular#2#e000004#Parar #805020#ff974c\r\n"+
				"regular#2#e000005#Roda esquerda com potência {V:50} % e Roda direita com potência {V:50} % #805020#ff974c\r\n"+
				"value#2#e000006#intensidade da luz refletida #706025#e6bf4c\r\n"+
				"value#2#e000007#intensidade da luz infravermelha refletida #706025#e6bf4c\r\n"+
				"value#2#e000008#detetada a cor {V[red;green;blue]:red}  #706025#e6bf4c",
			it="regular#2#e000000#Mostra {V:Ciao} fino alla fine#803350#ff6699\r\n"+
				"regular#2#e000001#Pulisci lo schermo#803350#ff6699\r\n"+
				"regular#2#e000002#Imposta l'indicatore {V[rosso;verde;blu]:rosso} con colore di valore {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Muovi avanti;Muovi indietro;Gira a destra;Gira a sinistra]:Muovi avanti} con potenza {V:50} %#805020#ff974c\r\n"+
				"regular#2#e000004#Ferma il movimento#805020#ff974c\r\n"+
				"regular#2#e000005#Ruota sinistra con potenza {V:50} % e ruota sinistra con potenza {V:50} %#805020#ff974c\r\n"+
				"value#2#e000006#intensità luce riflessa#706025#e6bf4c\r\n"+
				"value#2#e000007#intensità luce infrarossa riflessa#706025#e6bf4c\r\n"+
				"value#2#e000008#rilevato il valore colore {V[rosso;verde;blu]:rosso}#706025#e6bf4c",
			ru="regular#2#e000000#Демонстрировать {V:hello} до выполнения#803350#ff6699\r\n"+
				"regular#2#e000001#Чистый экран#803350#ff6699\r\n"+
				"regular#2#e000002#Установить индикатор {V[red;green;blue]:red} ({V[красный;зеленый;синий]:красный}) со значением цвета {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Move forward;Move backward;Turn right;Turn left]:Move forward} ({V[Двигаться вперед;Двигаться назад;Повернуть направо;Повернуть налево]:Двигаться вперд}) при мощности {V:50} % #805020#ff974c\r\n"+
				"regular#2#e000004#Остановить движение#805020#ff974c\r\n"+
				"regular#2#e000005#Левое колесо на мощности {V:50} % и правое колесо на мощности {V:50} %#805020#ff974c\r\n"+
				"value#2#e000006#отраженная интенсивность света#706025#e6bf4c\r\n"+
				"value#2#e000007#отраженная интенсивность инфракрасного света#706025#e6bf4c\r\n"+
				"value#2#e000008#определены цвета {V[red;green;blue]:red} ({V[красный;зеленый;синий]:красный})#706025#e6bf4c",
			jp="regular#2#e000000#Show {V:hello} until done#803350#ff6699\r\n"+
				"regular#2#e000001#Clear screen#803350#ff6699\r\n"+
				"regular#2#e000002#Set the indicator {V[red;green;blue]:red} with color value {V:255}#803350#ff6699\r\n"+
				"regular#2#e000003#{V[Move forward;Move backward;Turn right;Turn left]:Move forward} at power {V:50} %#805020#ff974c\r\n"+
				"regular#2#e000004#Stop motion#805020#ff974c\r\n"+
				"regular#2#e000005#Left wheel at power {V:50} % and right wheel at power {V:50} %#805020#ff974c\r\n"+
				"value#2#e000006#reflected light intensity#706025#e6bf4c\r\n"+
				"value#2#e000007#reflected infrared light intensity#706025#e6bf4c\r\n"+
				"value#2#e000008#the {V[red;green;blue]:red} color value detected#706025#e6bf4c"}, 
		new langitem { _i=10010,
			fr="Manager#2#ffffff\r\n"+
				"Tutoriel#3#f0f0f0",
			en="Manager#2#ffffff\r\n"+
				"Tutorial#3#f0f0f0",
			cn="管理#2#ffffff\r\n"+
				"Tutorial#3#f0f0f0",
			sp="Gestor#2#ffffff\r\n"+
				"Tutorial#3#f0f0f0",
			cr="Upravitelj#2#ffffff\r\n"+
				"Tutorial#3#f0f0f0",
			cl="Gestor#2#ffffff\r\n"+
				"Tutorial#3#f0f0f0",
			pt="Manager #2#ffffff\r\n"+
				"Tutorial#3#f0f0f0",
			it="Manager#2#ffffff\r\n"+
				"Tutorial#3#f0f0f0",
			ru="Менеджер#2#ffffff\r\n"+
				"Практикум#3#f0f0f0",
			jp="Manager#2#ffffff\r\n"+
				"Tutorial#3#f0f0f0"},
		new langitem { _i=10011,
			fr="value#2#e000000#Nombre de systèmes démarrés dans {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#Démarrer des systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#Stopper des systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#Sélectionner les systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#Cacher les systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#Montrer les systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#Nombre de systèmes dans {V[$syslist$]} entrés en contact avec {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#Définir le nombre d'étapes à {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#Définir le niveau {V:1} comme terminé#202020#c0c0c0\r\n"+
				"regular#2#e000009#Définir le défi comme perdu et afficher {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#Propriété {V[Position X;Position Y;Position Z]:Position Y} pour le système {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000b#Réinitialiser les systèmes dans {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Nombre de systèmes dans {V[$syslist$]} en contact avec {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Réinitialiser nombre de systèmes dans {V[$syslist$]} entrés en contact avec {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Message {V}, bouton vert {V}, bouton rouge {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Résultat message#202020#c0c0c0\r\n"+
				"regular#3#e000102#Message {V}, {V[accrocher un bloc à un autre;ordonner des blocs]:accrocher un bloc à un autre} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Message {V}, bouton {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Effacer message#404040#b0b0b0\r\n"+
				"regular#3#e000105#Bloquer les interactions#404040#b0b0b0\r\n"+
				"regular#3#e000106#Ouvrir une simulation {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Ecrire un objet personnalisable{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Lire un objet personnalisable{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Cacher les chronomètres#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Montrer les chronomètres#202020#c0c0c0",
			en="value#2#e000000#Number of started systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#Start systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#Stop systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#Select systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#Hide systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#Show systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#Number of systems in {V[$syslist$]} that had a collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#Set steps number to {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#Set level {V:1} as terminated#202020#c0c0c0\r\n"+
				"regular#2#e000009#Define the challenge as lost and display {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#Property {V[X position;Y position;Z position]:Y position} for system {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000b#Reset systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Number of systems in {V[$syslist$]} in collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Reset number of systems in {V[$syslist$]} that had a collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Message {V}, green button {V}, red button {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Message result#202020#c0c0c0\r\n"+
				"regular#3#e000102#Message {V}, {V[hook one block to another one;order blocks]:hook one block to another one} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Message {V}, button {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Clear message#404040#b0b0b0\r\n"+
				"regular#3#e000105#Block interactions#404040#b0b0b0\r\n"+
				"regular#3#e000106#Open a simulation {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0",
			cn="value#2#e000000#启动的系统数 {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#启动的系统 {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#停止的系统 {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#选择系统 {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#隐藏系统 {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#显示系统 {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#具有碰撞{V[$syslist$]}的 系统数{V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#设置步骤数 {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#设置最终等级 {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000009#定义挑战为消失或显示 {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#系统 {V[$syslist$]} 属性 {V[X 方向;Y 方向;Z 方向]:Y 方向}  #202020#c0c0c0\r\n"+
				"regular#2#e00000b#Reset systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Number of systems in {V[$syslist$]} in collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Reset number of systems in {V[$syslist$]} that had a collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Message {V}, green button {V}, red button {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Message result#202020#c0c0c0\r\n"+
				"regular#3#e000102#Message {V}, {V[hook one block to another one;order blocks]:hook one block to another one} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Message {V}, button {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Clear message#404040#b0b0b0\r\n"+
				"regular#3#e000105#Block interactions#404040#b0b0b0\r\n"+
				"regular#3#e000106#Open a simulation {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0",
			sp="value#2#e000000#Número de sistemas iniciados en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#Iniciar sistemas en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#Detener sistemas en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#Seleccione sistemas en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#Ocultar sistemas en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#Mostrar sistemas en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#Número de sistemas en {V[$syslist$]} que tuvieron una colisión con {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#Establecer el número de pasos en {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#Establecer el nivel {V:1} como terminado#202020#c0c0c0\r\n"+
				"regular#2#e000009#Definir el desafío como perdido y muestre {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#Propiedad {V[posición X;posición Y;posición Z]:posición Y} para el sistema {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000b#Reset systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Number of systems in {V[$syslist$]} in collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Reset number of systems in {V[$syslist$]} that had a collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Message {V}, green button {V}, red button {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Message result#202020#c0c0c0\r\n"+
				"regular#3#e000102#Message {V}, {V[hook one block to another one;order blocks]:hook one block to another one} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Message {V}, button {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Clear message#404040#b0b0b0\r\n"+
				"regular#3#e000105#Block interactions#404040#b0b0b0\r\n"+
				"regular#3#e000106#Open a simulation {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0",
			cr="value#2#e000000#Broj pokrenutih sustava u {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#Pokretanje sustava u {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#Zaustavljanje sustava u {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#Odabir sustava u {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#Sakrij sustav u {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#Pokaži sustav u {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#Broj sustava u {V[$syslist$]} koji su došli u dodir sa {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#Broj koraka postavite na {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#Postavi zadatak {V:1} kao završen#202020#c0c0c0\r\n"+
				"regular#2#e000009#Označi vježbu kao izgubljenu i prikaži {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#Svojstvo {V[X položaj;Y položaj;Z položaj]:Y položaj} za sustav {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000b#Reset systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Number of systems in {V[$syslist$]} in collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Reset number of systems in {V[$syslist$]} that had a collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Message {V}, green button {V}, red button {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Message result#202020#c0c0c0\r\n"+
				"regular#3#e000102#Message {V}, {V[hook one block to another one;order blocks]:hook one block to another one} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Message {V}, button {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Clear message#404040#b0b0b0\r\n"+
				"regular#3#e000105#Block interactions#404040#b0b0b0\r\n"+
				"regular#3#e000106#Open a simulation {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0",
			cl="value#2#e000000#Nombre de sistemes iniciats en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#Iniciar sistemes en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#Aturar sistemes en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#Seleccioneu sistemes en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#Amaga sistemes en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#Mostra sistemes en {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#Nombre de sistemes en {V[$syslist$]} que van tenir una col·lisió amb {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#Establir el número de passos en {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#Establir el nivell {V:1} com acabat#202020#c0c0c0\r\n"+
				"regular#2#e000009#Definir el desafiament com perdut i mostri {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#Propietat {V[posició X;posició I;posició Z]:posició I} per al sistema {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000b#Reset systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Number of systems in {V[$syslist$]} in collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Reset number of systems in {V[$syslist$]} that had a collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Message {V}, green button {V}, red button {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Message result#202020#c0c0c0\r\n"+
				"regular#3#e000102#Message {V}, {V[hook one block to another one;order blocks]:hook one block to another one} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Message {V}, button {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Clear message#404040#b0b0b0\r\n"+
				"regular#3#e000105#Block interactions#404040#b0b0b0\r\n"+
				"regular#3#e000106#Open a simulation {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0",
			pt="value#2#e000000#Número de sistemas iniciados em {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#2#e000001#Iniciar sistemas em {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#2#e000002#Parar sistemas em {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#2#e000004#Selecionar sistemas em {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#2#e000005#Esconder sistemas em {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#2#e000006#Mostrar sistemas em {V[$syslist$]} #202020#c0c0c0\r\n"+
				"value#2#e000003#Número de sistemas em {V[$syslist$]} que tiveram uma colisão com {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#2#e000007#Definir número de passos a {V:1} #202020#c0c0c0\r\n"+
				"regular#2#e000008#Definir nível {V:1} como terminado #202020#c0c0c0\r\n"+
				"regular#2#e000009#Definir o desafio como perdido e exibir {V} #202020#c0c0c0\r\n"+
				"value#2#e00000a#Propriedade {V[X position;Y position;Z position]:Y position} para o sistema {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#2#e00000b#Efetuar reset aos sistemas em {V[$syslist$]} #202020#c0c0c0\r\n"+
				"value#2#e00000c#Número de sistemas em {V[$syslist$]} em colisão com {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#2#e00000d#Efetuar reset ao número de sistemas em {V[$syslist$]} que tiveram uma colisão com {V[$syslist$]} #202020#c0c0c0\r\n"+
				"regular#3#e000100#Message {V}, green button {V}, red button {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Message result#202020#c0c0c0\r\n"+
				"regular#3#e000102#Message {V}, {V[hook one block to another one;order blocks]:hook one block to another one} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Message {V}, button {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Clear message#404040#b0b0b0\r\n"+
				"regular#3#e000105#Block interactions#404040#b0b0b0\r\n"+
				"regular#3#e000106#Open a simulation {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0",
			it="value#2#e000000#Numero di sistemi avviati {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#Sistemi avviati {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#Ferma sistemi in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#Sistemi selezionati in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#Nascondi sistemi in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#Mostra sistemi in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#Numero di sistemi in {V[$syslist$]} che hanno avuto una collisione con {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#Imposta numero di passi a {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#Imposta livello {V:1} come terminato#202020#c0c0c0\r\n"+
				"regular#2#e000009#Imposta la sfida come persa e visualizza {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#Proprietà {V[posizione X;posizione Y ;posizione Z]:posizione Y} per il sistema {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000b#Resetta il sistema in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Numero di sistemi in {V[$syslist$]} in collisione con {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Resetta numero di sistemi in {V[$syslist$]} che hanno avuto una collisione con {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Messaggio {V}, pulsante verde {V}, pulsante rosso {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Risultato del messaggio#202020#c0c0c0\r\n"+
				"regular#3#e000102#Messaggio {V}, {V[aggancia un blocco su un altro;ordine blocchi]:aggancia un blocco su un altro} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Messaggio {V}, pulsante {V[gioca]:gioca}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Pulisci messaggio#404040#b0b0b0\r\n"+
				"regular#3#e000105#Interazioni dei blocchi#404040#b0b0b0\r\n"+
				"regular#3#e000106#Apri una simulazione {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0",
			ru="value#2#e000000#Количество запущенных систем в {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#Запустить системы в {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#Остановить системы в  {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#Выбрать системы в {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#Спрятать системы в {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#Показать системы в {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#Количество систем в  {V[$syslist$]}, где есть противоречие с {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#Установить количество шагов в  {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#Установить уровень {V:1} в качестве окончательного#202020#c0c0c0\r\n"+
				"regular#2#e000009#Установить задачу как потерять и отобразить  {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#Свойство {V[X position;Y position;Z position]:Y position} for system {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000b#Сбросить системы в {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Количество систем в  {V[$syslist$]}, где есть противоречие с {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Сбросить количество систем в {V[$syslist$]}, где есть противоречие с {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Сообщение {V}, зеленая кнопка {V}, красная кнопка {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Результат сообщения#202020#c0c0c0\r\n"+
				"regular#3#e000102#Сообщение {V}, {V[hook one block to another one;order blocks]:hook one block to another one} ({V[зацепить один блок за другой;упорядочить блоки]:зацепить один блок за другой}) {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Сообщение {V}, кнопка {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Очистить сообщение#404040#b0b0b0\r\n"+
				"regular#3#e000105#Заблокировать взаимодействие#404040#b0b0b0\r\n"+
				"regular#3#e000106#Открыть моделирование {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0",
			jp="value#2#e000000#Number of started systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000001#Start systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000002#Stop systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000004#Select systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000005#Hide systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000006#Show systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e000003#Number of systems in {V[$syslist$]} that had a collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e000007#Set steps number to {V:1}#202020#c0c0c0\r\n"+
				"regular#2#e000008#Set level {V:1} as terminated#202020#c0c0c0\r\n"+
				"regular#2#e000009#Define the challenge as lost and display {V}#202020#c0c0c0\r\n"+
				"value#2#e00000a#Property {V[X position;Y position;Z position]:Y position} for system {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000b#Reset systems in {V[$syslist$]}#202020#c0c0c0\r\n"+
				"value#2#e00000c#Number of systems in {V[$syslist$]} in collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#2#e00000d#Reset number of systems in {V[$syslist$]} that had a collision with {V[$syslist$]}#202020#c0c0c0\r\n"+
				"regular#3#e000100#Message {V}, green button {V}, red button {V}#404040#b0b0b0\r\n"+
				"value#3#e000101#Message result#202020#c0c0c0\r\n"+
				"regular#3#e000102#Message {V}, {V[hook one block to another one;order blocks]:hook one block to another one} {V} à {V}#404040#b0b0b0\r\n"+
				"regular#3#e000103#Message {V}, button {V[play]:play}#404040#b0b0b0\r\n"+
				"regular#3#e000104#Clear message#404040#b0b0b0\r\n"+
				"regular#3#e000105#Block interactions#404040#b0b0b0\r\n"+
				"regular#3#e000106#Open a simulation {V}#404040#b0b0b0\r\n"+
				"regular#2#e000107#Write a customized object{V}.{V}={V}#404040#b0b0b0\r\n"+
				"value#2#e000108#Read a customized object{V}.{V}#202020#c0c0c0\r\n"+
				"regular#2#e000109#Hide the chronometers#202020#c0c0c0\r\n"+
				"regular#2#e00010a#Show the chronometers#202020#c0c0c0"},
		new langitem { _i=10012,
			fr="minibot#2#ff6699",
			en="minibot#2#ff6699",
			cn="minibot#2#ff6699",
			sp="minibot#2#ff6699",
			cr="minibot#2#ff6699",
			cl="Minibot#2#ff6699",
			pt="minibot #2#ff6699",
		    ru="минибот#2#ff6699",
			it="minibot#2#ff6699",
			jp="minibot#2#ff6699" },
		new langitem { _i=10013,
			fr="regular#2#e000008#Mot. droit {V:100}% et Mot. gauche {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Couleur R{V:100}% V{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Détecteur proximité#706025#e6bf4c",
			en="regular#2#e000008#Right mot. {V:100}% and Left. mot. {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Color R{V:100}% G{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Proximity sensor#706025#e6bf4c",
			cn="regular#2#e000008#右侧电机. {V:100}% & 左侧电机. {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#颜色 红{V:100}% 绿{V:0}% 蓝{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#接近传感器#706025#e6bf4c",
			sp="regular#2#e000008#Motor derecha{V:100}% y motor izquierda {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Color R {V:100}% G {V:0}% B {V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Sensor de proximidad#706025#e6bf4c",
			cr="regular#2#e000008#Desni motor {V:100}% i lijevi motor {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Boja C{V:100}% Z{V:0}% P{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Senzor bliske udaljenosti#706025#e6bf4c",
			cl="regular#2#e000008#Motor dreta {V:100}% i motor esquerra {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Color R {V:100}% G {V:0}% B {V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Sensor de proximitat#706025#e6bf4c",
			pt="regular#2#e000008#Motor dto. {V:100}% e Motor esq. {V:100}% #f06080#f0bfff\r\n"+
				"regular#2#e000009#Cor R{V:100}% G{V:0}% B{V:0}% #f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Sensor de proximidade#706025#e6bf4c",
			it="regular#2#e000008#Mot. destro {V:100}% e Mot. sinistro {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Colore R{V:100}% G{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Sensore di prossimità#706025#e6bf4c",
			ru="regular#2#e000008#Правый мотор {V:100}% и левый мотор {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Цвет К{V:100}% З{V:0}% С{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Датчик обнаружения#706025#e6bf4c",
			jp="regular#2#e000008#Right mot. {V:100}% and Left. mot. {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000009#Color R{V:100}% G{V:0}% B{V:0}%#f06080#f0bfff\r\n"+
				"bvalue#2#e000000#Proximity sensor#706025#e6bf4c"},
		new langitem { _i=10014,
			fr="Dash#2#ff6699",
			en="Dash#2#ff6699",
			cn="Dash#2#ff6699",
			sp="Dash#2#ff6699",
			cr="Dash#2#ff6699",
			cl="Dash#2#ff6699",
			pt="Dash #2#ff6699",
		    ru="Тире#2#ff6699",
			it="Dash#2#ff6699",
			jp="Dash#2#ff6699" },
		new langitem { _i=10015,
			fr="regular#2#e000008#Mot. droit {V:100}% et Mot. gauche {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#Tourner la tête à {V:0} degrés#f06080#f0bfff\r\n"+
				"regular#2#e000006#Afficher oeil {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#Distance capteur en cm#706025#e6bf4c",
			en="regular#2#e000008#Right mot. {V:100}% and Left. mot. {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#Turn head {V:0} degrees#f06080#f0bfff\r\n"+
				"regular#2#e000006#Show eye {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#Sensor distance in cm#706025#e6bf4c",
			cn="regular#2#e000008#右侧电机. {V:100}% & 左侧电机. {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#转向 {V:0} 度#f06080#f0bfff\r\n"+
				"regular#2#e000006#显示 {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#距离传感器（检测单位为厘米）#706025#e6bf4c",
			sp="regular#2#e000008#motor derecha {V:100}% y motor izquierda {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#Gire la cabeza {V:0} grados#f06080#f0bfff\r\n"+
				"regular#2#e000006#Mostrar ojo {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#Distancia del sensor en cm#706025#e6bf4c",
			cr="regular#2#e000008#Desni motor {V:100}% i lijevi motor {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#Okreni glavu {V:0} stupnjeva#f06080#f0bfff\r\n"+
				"regular#2#e000006#Pokaži oko {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#Senzor udaljenosti u cm#706025#e6bf4c",
			cl="regular#2#e000008#motor dreta {V:100}% i motor esquerra {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#Gireu el cap {V:0} graus#f06080#f0bfff\r\n"+
				"regular#2#e000006#Mostrar ull {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#Distància de el sensor en cm#706025#e6bf4c",
			pt="regular#2#e000008#Motor dto. {V:100}% e Motor esq. {V:100}% #f06080#f0bfff\r\n"+
				"regular#2#e000007#Virar cabeça {V:0} graus #f06080#f0bfff\r\n"+
				"regular#2#e000006#Mostrar olho {V:7} #f06080#f0bfff\r\n"+
				"value#2#e000000#Distância do sensor em cm#706025#e6bf4c",
			it="regular#2#e000008#Mot. destro {V:100}% e Mot. sinistro {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#Gira testa di {V:0} gradi#f06080#f0bfff\r\n"+
				"regular#2#e000006#Mostra occhio {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#Sensore di distanza in cm#706025#e6bf4c",
			ru="regular#2#e000008#Правый мотор {V:100}% и левый мотор {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#Повернуть голову {V:0} градусы#f06080#f0bfff\r\n"+
				"regular#2#e000006#Показать глаз {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#Датчик расстояния в см#706025#e6bf4c",
			jp="regular#2#e000008#Right mot. {V:100}% and Left. mot. {V:100}%#f06080#f0bfff\r\n"+
				"regular#2#e000007#Turn head {V:0} degrees#f06080#f0bfff\r\n"+
				"regular#2#e000006#Show eye {V:7}#f06080#f0bfff\r\n"+
				"value#2#e000000#Sensor distance in cm#706025#e6bf4c"}
		};
		
		
	/// <summary>
	/// Four string pairs, each with an o text and an n text. The third and fourth o values are
	/// substrings of the first two. That means the longer pairs come first in the array, and the
	/// order matters if the pairs are applied one after another to the same text. A string in
	/// langitem 10002 and one in langitem 10008 begin with the third and fourth o values, so those
	/// entries contain these texts.
	/// </summary>
	public static byebye[] byebyes =  new byebye[] { 
		new byebye { o="mBot trademark of MakeBlock", n="Vbot" },
		new byebye { o="Codey Rocky tradmark of MakeBlock", n="Zebra" },
		new byebye { o="mBot", n="Vbot" },
		new byebye { o="Codey Rocky", n="Zebra" }
		};
}
