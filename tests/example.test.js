// Runs both jobs through the example site, started with the README's start command on port 8090.
const { test, before, after } = require("node:test");
const assert = require("node:assert");
const { spawn } = require("node:child_process");
const path = require("node:path");
const { JSDOM, VirtualConsole, CookieJar } = require("jsdom");

const site = "http://127.0.0.1:8090/";
let server;

before(async () => {
    server = spawn(path.join(__dirname, "../example/start"), [], { env: { ...process.env, PORT: "8090" }, detached: true, stdio: "ignore" });
    for (let i = 0; i < 120; i++) {
        try {
            if ((await fetch(site)).ok) return;
        } catch (e) {}
        await new Promise(r => setTimeout(r, 1000));
    }
    throw new Error("the example site did not start");
});

after(() => process.kill(-server.pid));

async function editorPane() {
    const dom = new JSDOM(await (await fetch(site + "Default.aspx?edit=1")).text());
    const form = dom.window.document.forms[0];
    return { form, titles: form.querySelector("input[type=text]"), themes: form.querySelector("select") };
}

// Posts the editor pane as its OK button does and returns the page that follows.
async function applySettings(titles, theme) {
    const pane = await editorPane();
    pane.titles.value = titles;
    pane.themes.value = theme;
    const body = new URLSearchParams(new pane.form.ownerDocument.defaultView.FormData(pane.form));
    body.append("OK", "OK");
    return (await fetch(new URL(pane.form.getAttribute("action"), site), { method: "POST", body })).text();
}

async function loadPage(cookieJar) {
    const errors = [];
    const virtualConsole = new VirtualConsole();
    virtualConsole.on("jsdomError", e => errors.push(e));
    const dom = await JSDOM.fromURL(site, { runScripts: "dangerously", resources: "usable", virtualConsole, cookieJar });
    await new Promise(r => dom.window.addEventListener("load", r));
    return { document: dom.window.document, errors };
}

test("editor pane lists the themes, shows the part's settings and applies new ones", async () => {
    const pane = await editorPane();
    assert.deepStrictEqual([...pane.themes.options].map(o => o.value), ["Redmond", "Smoothness"]);
    assert.strictEqual(pane.titles.value, "");
    assert.strictEqual(pane.themes.value, "Redmond");

    const page = await applySettings("Events, Missing,News", "Smoothness");
    assert.match(page, /var strWebPartTitles = "Events, Missing,News";/);
    assert.match(page, /class="Smoothness"/);

    const again = await editorPane();
    assert.strictEqual(again.titles.value, "Events, Missing,News");
    assert.strictEqual(again.themes.value, "Smoothness");
});

test("tab view moves the listed web parts into themed tabs and keeps the selected tab", async () => {
    await applySettings("Events, Missing,News", "Smoothness");
    const cookieJar = new CookieJar();
    const { document, errors } = await loadPage(cookieJar);
    assert.deepStrictEqual(errors, []);
    const tabs = document.querySelectorAll("#TabviewWP1_tabsContainer > ul > li");
    assert.deepStrictEqual([...tabs].map(t => t.textContent), ["Events", "News"]);
    const panels = document.querySelectorAll("#TabviewWP1_tabsContainer > div.ui-tabs-panel");
    assert.deepStrictEqual([...panels].map(p => p.querySelector("h2").textContent), ["Events", "News"]);
    assert.strictEqual(document.getElementById("TabviewWP1_tabScope").className, "Smoothness");

    const css = document.getElementById("TabviewWP1_csstheme").href;
    assert.strictEqual(css, site + "Style%20Library/Tabview/CSS/Smoothness/jquery-ui.css");
    assert.match(await (await fetch(css)).text(), /\.Smoothness \.ui-tabs-nav/);

    tabs[1].querySelector("a").click();
    const reloaded = await loadPage(cookieJar);
    assert.strictEqual(reloaded.document.querySelector("li.ui-tabs-active").textContent, "News");
});

test("an empty titles field builds no tab and raises no script error", async () => {
    await applySettings("", "Redmond");
    const { document, errors } = await loadPage();
    assert.deepStrictEqual(errors, []);
    assert.strictEqual(document.getElementById("TabviewWP1_tabsContainer").children.length, 0);
    assert.strictEqual(document.querySelectorAll("div.ms-webpart-chrome").length, 3);
});
