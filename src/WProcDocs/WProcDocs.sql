create table Processos (
  numregisto int identity(1,1) primary key,
  id varchar(40),
  classificacao varchar(4),
  situacao varchar(4),
  localizacao varchar(4),
  freguesia varchar(4),
  capa varchar(4),
  codigopostal varchar(10),
  nome varchar(80),
  morada1 varchar(80),
  morada2 varchar(80),
  datajunta varchar(10),
  datacamara varchar(10),
  datacriacao varchar(10),
  datalimite varchar(10),
  observacoes text
);
create unique index IX_Processos_id on Processos (id);

create table Agregado (
  numregisto int identity(1,1) primary key,
  processo varchar(40),
  id varchar(40),
  nome varchar(80),
  grauparentesco varchar(4),
  profissao varchar(4),
  vencimento money,
  observacoes text
);

create table Classificacao (numregisto int identity(1,1) primary key, codigo varchar(4), descricao varchar(80));
create unique index IX_Classificacao_codigo on Classificacao (codigo);
create table Situacoes (numregisto int identity(1,1) primary key, codigo varchar(4), descricao varchar(80));
create unique index IX_Situacoes_codigo on Situacoes (codigo);
create table Localizacao (numregisto int identity(1,1) primary key, codigo varchar(4), descricao varchar(80));
create unique index IX_Localizacao_codigo on Localizacao (codigo);
create table Freguesias (numregisto int identity(1,1) primary key, codigo varchar(4), descricao varchar(80));
create unique index IX_Freguesias_codigo on Freguesias (codigo);
create table Profissoes (numregisto int identity(1,1) primary key, codigo varchar(4), descricao varchar(80));
create unique index IX_Profissoes_codigo on Profissoes (codigo);
create table Capas (numregisto int identity(1,1) primary key, codigo varchar(4), descricao varchar(80));
create unique index IX_Capas_codigo on Capas (codigo);
create table Parentescos (numregisto int identity(1,1) primary key, codigo varchar(4), descricao varchar(80));
create unique index IX_Parentescos_codigo on Parentescos (codigo);
create table CodigosPostais (numregisto int identity(1,1) primary key, codigo varchar(10), descricao varchar(80));
create unique index IX_CodigosPostais_codigo on CodigosPostais (codigo);
create table Documentos (numregisto int identity(1,1) primary key, codigo varchar(4), descricao varchar(80), classificacao varchar(4));
create unique index IX_Documentos_codigo on Documentos (codigo);

create table DocumentosObrig (
  numregisto int identity(1,1) primary key,
  idprocesso varchar(40),
  idagregado varchar(40),
  documento varchar(4),
  dataentregue varchar(10)
);

create table DocsBin (
  numregisto int identity(1,1) primary key,
  ID varchar(40),
  Descricao varchar(80),
  Observacoes text,
  bin image,
  filename varchar(256)
);

create table Acessos (
  numregisto int identity(1,1) primary key,
  Utilizador varchar(128),
  FormName varchar(50),
  FormCaption varchar(100),
  ControlName varchar(50),
  ControlCaption varchar(100),
  TipoReg int,
  Enabled bit,
  Visible bit
);

create table Configuracao (defaultclassificacao varchar(4), defaultsituacao varchar(4), defaultlocalizacao varchar(4));

create table LogUtilizador (
  numregisto int identity(1,1) primary key,
  utilizador varchar(128),
  data datetime,
  opcao varchar(100),
  accao varchar(100),
  detalhes text,
  valor int
);

create table GridColunas (chave varchar(100), coluna varchar(100), largura int);

create table FormTamanhos (chave varchar(100), largura int, altura int);
